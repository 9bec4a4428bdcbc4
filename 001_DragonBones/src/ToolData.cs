/*
 * Pairs a MineGameControl tool type with a Parent object.
 */
using UnityEngine;
public class ToolData  {
	public MineGameControl.ToolsType type;
	public GameObject Parent;
}
