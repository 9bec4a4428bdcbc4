/*
 * Advances GlobalData.TeachStep and shows that guide step when a Player-tagged collider enters,
 * then removes itself.
 */
using UnityEngine;

public class CubeTrigger : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D collider) 
	{
		if (collider.tag == "Player")
		{
            GlobalData.TeachStep = GlobalData.TeachStep + 1;
            GuideControl.Instance.ShowTeach(GlobalData.TeachStep);
            // Destroying the trigger object makes each cube advance the step at most once.
            Destroy(gameObject);
        }
	}
}
