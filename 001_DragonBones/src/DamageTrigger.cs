/*
 * Kills a player on contact: it plays the game-over sound, stops the background music and hands
 * the touching object to InitGame.DeadReset.
 */
using UnityEngine;

/// <summary>
/// 炮头食人花触发器脚本
/// </summary>
public class DamageTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The match is by object name rather than tag, so only objects whose names contain
        // PlayerWater or PlayerFire are reset.
        if (other.gameObject.name.Contains("PlayerWater") || other.gameObject.name.Contains("PlayerFire"))
        {
            AudioManager.Instance.Play("gameover");
            AudioManager.Instance.StopMusic("bgm");
            InitGame.Instance.DeadReset(other.gameObject);
            print(other.transform.position.y);
        }
    }
}
