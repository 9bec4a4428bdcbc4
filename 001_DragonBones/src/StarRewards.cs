/*
 * Pairs a star count with a gold amount.
 */
using UnityEngine;
public class StarRewards
{
    public int starCount;
    public int goldCount;

}
