// Stand-in for NGUI's sprites (UIBasicSprite, UISprite, UITexture, UIAtlas, UISpriteData, UISpriteAnimation): names, fill and atlas data are kept; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    public UISpriteData GetAtlasSprite() => atlas != null ? atlas.GetSprite(spriteName) : null;

    /// <summary>
    /// Copies only the atlas sprite's width and height; NGUI's MakePixelPerfect also adds the
    /// sprite's padding, scales by the atlas pixel size and snaps the widget's position.
    /// </summary>
    public void MakePixelPerfect()
    {
        var sp = GetAtlasSprite();
        if (sp != null) { width = sp.width; height = sp.height; }
    }
}

public class UITexture : UIBasicSprite
{
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

[Serializable]
public class UISpriteData
{
    public string name;
    public int x, y, width, height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name) => spriteList.Find(s => s.name == name);
}

public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;
    [SerializeField] protected bool mSnap = true;
    protected UISprite mSprite;
    protected float mDelta;
    protected int mIndex;
    protected bool mActive = true;
    protected List<string> mSpriteNames = new List<string>();

    protected virtual void Start()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite != null && mSprite.atlas != null)
            foreach (var sp in mSprite.atlas.spriteList)
                if (sp.name.StartsWith(mPrefix, StringComparison.Ordinal)) mSpriteNames.Add(sp.name);
        mSpriteNames.Sort(StringComparer.Ordinal);
    }

    protected virtual void Update()
    {
        if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0) return;
        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        if (mDelta <= rate) return;
        mDelta -= rate;
        if (++mIndex >= mSpriteNames.Count) { mIndex = 0; mActive = mLoop; }
        if (!mActive) return;
        mSprite.spriteName = mSpriteNames[mIndex];
        if (mSnap) mSprite.MakePixelPerfect();
    }
}
