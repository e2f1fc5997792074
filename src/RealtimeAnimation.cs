/*
 * Plays a clip that keeps moving while game time is paused. Start attaches and plays the clip on
 * the object's Animation component. Update steps it by unscaled time only when the time scale is
 * near zero, and otherwise leaves normal playback alone.
 */
using UnityEngine;

public class RealtimeAnimation : MonoBehaviour
{
    public AnimationClip Animation;
    public WrapMode WrapMode = WrapMode.Loop;
    public float Scale;
    private float _starttime;
    private Animation _animation;

    private void Start()
    {
        this._animation = this.gameObject.GetComponent<Animation>() != null ? this.gameObject.GetComponent<Animation>() : this.gameObject.AddComponent<Animation>();
        this._animation.playAutomatically = false;

        // A different clip already stored under the same name is replaced, so the configured clip
        // is the one that plays.
        if (this._animation.GetClip(this.Animation.name) != this.Animation)
        {
            if (this._animation.GetClip(this.Animation.name) != null)
            {
                this._animation.RemoveClip(this.Animation.name);
            }

            this._animation.AddClip(this.Animation, this.Animation.name);
        }

        this._animation[this.Animation.name].enabled = true;
        this._animation[this.Animation.name].speed = this.Scale;
        this._animation[this.Animation.name].wrapMode = this.WrapMode;
        this._animation.Play(this.Animation.name);
        this._starttime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        if (Time.timeScale > 0.001f)
        {
            return;
        }

        var time = this._animation[this.Animation.name].time + (Time.unscaledDeltaTime * this.Scale);
        // Wraps past the end by subtracting the length once. With length 1.0, time 0.98 plus 0.05
        // gives 0.03.
        this._animation[this.Animation.name].time = time > this._animation[this.Animation.name].length ? time - this._animation[this.Animation.name].length : time;
        this._animation.Sample();
    }
}
