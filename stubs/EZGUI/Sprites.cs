// Stand-in for the EZ GUI plugin (SpriteRoot, SpriteBase, PackedSprite, SimpleSprite): sprites keep size, colour,
// hidden state and named frame animations (placeholder art filled in by the host); no mesh is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One named animation of a sprite: frameCount frames shown at framerate frames per (scaled) second.</summary>
[Serializable]
public class SpriteAnim
{
    public string name;
    public int frameCount = 1;
    public float framerate = 15f;
    public bool loop;

    public SpriteAnim() { }
    public SpriteAnim(string name, int frameCount, float framerate, bool loop)
    {
        this.name = name; this.frameCount = frameCount; this.framerate = framerate; this.loop = loop;
    }
}

[RequireComponent(typeof(MeshRenderer))]
public class SpriteRoot : MonoBehaviour
{
    public float width = 1f;
    public float height = 1f;
    public bool hideAtStart;
    public Color color = Color.white;
    public Camera RenderCamera { get; set; }

    void Start()
    {
        if (hideAtStart) Hide(true);
    }

    /// <summary>Hiding switches the object's renderer off; showing switches it on.</summary>
    public void Hide(bool tf) { renderer.enabled = !tf; }
    public void SetColor(Color c) { color = c; }
    public void SetSize(float w, float h) { width = w; height = h; }
}

public class SpriteBase : SpriteRoot
{
    public delegate void AnimCompleteDelegate(SpriteBase sprite);

    /// <summary>The sprite's animations, by name and index (set by the host).</summary>
    public List<SpriteAnim> animations = new List<SpriteAnim>();

    AnimCompleteDelegate animCompleteDelegate;
    float frameTimer;

    SpriteAnim currentAnim;
    int currentFrame;
    bool isAnimating;

    public void SetAnimCompleteDelegate(AnimCompleteDelegate del) { animCompleteDelegate = del; }

    public void PlayAnim(string name) { PlayAnim(name, 0); }
    public void PlayAnim(string name, int frame) { Play(animations.Find(a => a.name == name), frame); }
    public void PlayAnim(int index) { PlayAnim(index, 0); }
    public void PlayAnim(int index, int frame) { Play(index >= 0 && index < animations.Count ? animations[index] : null, frame); }
    public void DoAnim(string name) { PlayAnim(name); }
    public void PauseAnim() { isAnimating = false; }
    public void StopAnim() { isAnimating = false; currentFrame = 0; frameTimer = 0f; }
    public void SetCurFrame(int frame) { currentFrame = frame; frameTimer = 0f; }

    void Play(SpriteAnim anim, int frame)
    {
        if (anim == null) return;
        currentAnim = anim;
        currentFrame = Mathf.Clamp(frame, 0, anim.frameCount - 1);
        frameTimer = 0f;
        isAnimating = true;
    }

    /// <summary>Advances the frames on scaled time; a non-looping animation stops on its last frame and then
    /// calls the anim-complete delegate (which may start another animation).</summary>
    void Update()
    {
        if (!isAnimating || currentAnim.framerate <= 0f) return;
        frameTimer += Time.deltaTime;
        float frameTime = 1f / currentAnim.framerate;
        while (isAnimating && frameTimer >= frameTime)
        {
            frameTimer -= frameTime;
            if (currentFrame + 1 < currentAnim.frameCount) currentFrame++;
            else if (currentAnim.loop) currentFrame = 0;
            else
            {
                isAnimating = false;
                if (animCompleteDelegate != null) animCompleteDelegate(this);
                return;
            }
        }
    }
}

public class PackedSprite : SpriteBase { }

public class SimpleSprite : SpriteRoot { }
