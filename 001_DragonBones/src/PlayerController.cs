/*
 * Drives one hero through its Rigidbody2D. SetHorizontal moves it at a fixed speed and faces it
 * that way, playing the run clip while it moves and the idle clip when it stops; BtnJump jumps
 * only from the ground. The hero stands on ground when a collision pushes it up, and PlayerLastPos
 * keeps where it last stood. DoorTrigger sets Indoor and PassLevel.
 */
using System.Collections;
using DragonBones;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float speed = 5f;
    public float jumpSpeed = 9f;
    public float gravity = 1f;
    /// <summary>
    /// The child holding the hero's armature.
    /// </summary>
    public GameObject aniObj;
    public bool Indoor;
    public bool PassLevel;
    public Vector3 PlayerLastPos;

    private int horizontal;
    private bool grounded;
    private bool touchingGround;

    private Rigidbody2D body
    {
        get { return GetComponent<Rigidbody2D>(); }
    }

    void FixedUpdate()
    {
        grounded = touchingGround;
        touchingGround = false;
        if (grounded)
        {
            PlayerLastPos = transform.position;
        }
        body.velocity = new Vector2(horizontal * speed, body.velocity.y);
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        foreach (ContactPoint2D contact in collision.contacts)
        {
            if (contact.normal.y > 0.5f)
            {
                touchingGround = true;
            }
        }
    }

    private UnityArmatureComponent Armature
    {
        get { return aniObj.GetComponent<UnityArmatureComponent>(); }
    }

    public void SetHorizontal(int value)
    {
        bool wasMoving = horizontal != 0;
        horizontal = value;
        body.velocity = new Vector2(horizontal * speed, body.velocity.y);
        if (value != 0)
        {
            Vector3 scale = transform.localScale;
            transform.localScale = new Vector3(value * Mathf.Abs(scale.x), scale.y, scale.z);
            if (!wasMoving)
            {
                Armature.animation.Play("pb", 0);
            }
        }
        else if (wasMoving)
        {
            PlayDj1();
        }
    }

    public void BtnJump()
    {
        if (!grounded)
        {
            return;
        }
        grounded = false;
        touchingGround = false;
        body.velocity = new Vector2(body.velocity.x, jumpSpeed);
        Armature.animation.Play("ty", 1);
    }

    public void SwitchStop()
    {
        SetHorizontal(GlobalData.HORIZONTAL_ZERO);
    }

    public void Reset()
    {
        SwitchStop();
        Indoor = false;
        PassLevel = false;
        aniObj.SetActive(true);
        PlayerLastPos = transform.position;
    }

    public void InitStatus()
    {
        body.gravityScale = gravity;
        body.velocity = Vector2.zero;
        transform.rotation = Quaternion.identity;
    }

    public void PlayDj1()
    {
        Armature.animation.Play("dj1", 0);
    }

    public IEnumerator PlayDeadAnim()
    {
        Armature.animation.Play("sw", 1);
        SwitchStop();
        yield return new WaitForSeconds(1);
    }
}
