/*
 * Makes an icon hop again and again: JumpRepeat starts a looping move up by jumpHeight with a
 * squeeze of squeezeJumpHeight percent, and Stop ends it and puts the icon back.
 */
using DG.Tweening;
using UnityEngine;

public class GameIconControl : MonoBehaviour
{
    public float jumpHeight = 20f;
    public float squeezeJumpHeight = 10f;
    public bool IsJumping;

    private Vector3 _startPos;
    private Vector3 _startScale;

    public void JumpRepeat()
    {
        if (IsJumping)
        {
            return;
        }
        IsJumping = true;
        _startPos = transform.localPosition;
        _startScale = transform.localScale;
        transform.DOLocalMoveY(_startPos.y + jumpHeight, 0.3f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
        Vector3 squeeze = new Vector3(_startScale.x, _startScale.y * (1 - squeezeJumpHeight / 100f), _startScale.z);
        transform.DOScale(squeeze, 0.3f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
    }

    public void Stop()
    {
        if (!IsJumping)
        {
            return;
        }
        IsJumping = false;
        transform.DOKill();
        transform.localPosition = _startPos;
        transform.localScale = _startScale;
    }
}
