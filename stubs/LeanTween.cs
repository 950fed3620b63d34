// Stand-in for the LeanTween tweening plug-in: only the calls the game makes. Each tween really moves
// its value frame by frame on scaled time, from a runner object in the current scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear, easeSpring }

public class LTDescr
{
    internal Action<Vector3> set;
    internal Vector3 from, to;
    internal float time, elapsed;
    internal int legs = 1;
    internal LeanTweenType ease;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }

    // Each loop is a leg there and one back.
    public LTDescr setLoopPingPong(int loops) { legs = loops * 2; return this; }

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    // Moves the value on by one frame; true once the last leg has ended.
    internal bool Tick(float deltaTime)
    {
        elapsed = Math.Min(elapsed + deltaTime, time * legs);
        int leg = Math.Min((int)(elapsed / time), legs - 1);
        float t = elapsed / time - leg;
        if (leg % 2 == 1) t = 1 - t;
        // The spring overshoots the target and settles on it by the end.
        if (ease == LeanTweenType.easeSpring) t = 1 - (float)(Math.Cos(t * Math.PI * 2.5) * Math.Exp(-6 * t));
        set(from + (to - from) * t);
        return elapsed >= time * legs;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(Vector3 from, Vector3 to, float time, Action<Vector3> set)
    {
        if (!runner) runner = new GameObject("LeanTween").AddComponent<LeanTween>();
        LTDescr tween = new LTDescr { from = from, to = to, time = time, set = set };
        runner.tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (tween.Tick(Time.deltaTime))
            {
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) => Add(rectTrans.position, to, time, v => rectTrans.position = v);

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) => Add(rectTrans.localScale, to, time, v => rectTrans.localScale = v);

    // Turns the rect about Z to the given angle.
    public static LTDescr rotate(RectTransform rectTrans, float to, float time)
    {
        Vector3 from = rectTrans.localEulerAngles;
        return Add(from, new Vector3(from.x, from.y, to), time, v => rectTrans.localEulerAngles = v);
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) => Add(gameObject.transform.localEulerAngles, to, time, v => gameObject.transform.localEulerAngles = v);
}
