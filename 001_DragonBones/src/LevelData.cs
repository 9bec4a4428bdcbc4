/*
 * Holds one level's number and star rating; GlobalData.Save stores a list of these as JSON.
 */
using UnityEngine;

public class LevelData{

	public LevelData()
	{
	}
	public int level
	{
		get;
		set;
	}
	public int star
	{
		get;
		set;
	}

}
