/*
 * Plays a frame-by-frame sprite animation through the base UISpriteAnimation fields, which Start
 * fills from this component's own frame list, rate, loop and snap settings. Update shows the next
 * frame once more than 1/FPS seconds have built up, and can shift the object vertically after each
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomSpriteAnimation : UISpriteAnimation
{
    public List<string> customSpriteNames;
    public bool customLoop = true;
    public int customFPS = 30;
    public bool customSnap;
    public bool alignToBottom;

    protected override void Start()
    {
        mSnap = customSnap;
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mFPS = customFPS;
        mLoop = customLoop;
        mSpriteNames = customSpriteNames;
    }

    protected override void Update()
    {
        // Needs at least two frames and a positive FPS; with one frame or FPS 0 the sprite never
        // changes.
        if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0)
        {
            mDelta += Time.deltaTime;
            float rate = 1f / mFPS;

            if (rate < mDelta)
            {
                // Takes off one frame's worth of time instead of zeroing, so leftover time carries
                // forward; at 30 FPS, an mDelta of 0.05 becomes about 0.0167.
                mDelta = (rate > 0f) ? mDelta - rate : 0f;

                if (++mIndex >= mSpriteNames.Count)
                {
                    // Past the last frame the index wraps to 0; with customLoop false, mActive
                    // turns off, the first frame is not shown again, and later Updates do nothing.
                    mIndex = 0;
                    mActive = mLoop;
                }

                if (mActive)
                {
                    mSprite.spriteName = mSpriteNames[mIndex];
                    if (alignToBottom) AlignToBottom();
                    if (mSnap)
                    {
                        mSprite.MakePixelPerfect();
                    }
                }
            }
        }
    }

    private void AlignToBottom()
    {
        var height = mSprite.GetAtlasSprite().height;
        var currentPos = gameObject.transform.localPosition;
        // Sets local y to half the atlas sprite height, leaving x and z alone; a height of 64
        // gives y = 32.
        currentPos.y = height / 2;
        gameObject.transform.localPosition = currentPos;
    }
}
