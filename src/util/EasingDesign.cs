/*
 * Wraps a float function on 0..1 as an easing curve and builds new curves from existing ones by
 * wrapping their functions in new lambdas, so no instance is ever changed. Most static factories
 * give a base curve that is 0 at x=0 and 1 at x=1; the two Exp factories start above 0. In, Out
 * and InOut reshape one curve, and Compose, AndThen, DividingPoint and Product combine two. Value
 * clamps its input to 0..1 before evaluating, and InputRange and StartGoal pass the curve to
 * Easing or EasingVector2 together with input and output bounds.
 */
using System;
using Microsoft.Xna.Framework;
using System.Linq;
using System.IO.IsolatedStorage;
using Android.Content;
using Microsoft.Xna.Framework.Input;
using SharedProject1.entity.mover.item;

namespace SharedProject1.util {
  /**
   * イージング関数を使用するためのクラス。
   * 
   * [参考URL]
   * http://www.ipentec.com/document/css-transition-timing-function
   */
  class EasingDesign {

    /// <summary>関数</summary>
    private readonly Func<float, float> func;

    /// <summary>線形</summary>
    public static EasingDesign Linear() {
      return new EasingDesign(Id);
    }

    /// <summary>2次式</summary>
    public static EasingDesign Quad() {
      return new EasingDesign(Pow2);
    }

    /// <summary>3次式</summary>
    public static EasingDesign Cubic() {
      return new EasingDesign(Pow3);
    }

    /// <summary>4次式</summary>
    public static EasingDesign Quart() {
      return new EasingDesign(Pow4);
    }

    /// <summary>5次式</summary>
    public static EasingDesign Quint() {
      return new EasingDesign(Pow5);
    }

    /// <summary>滑らかさ</summary>
    public static EasingDesign Smooth() {
      // At x=0.5 this gives 0.25*2.5/2 = 0.3125, and at x=1 it gives 1*2/2 = 1.
      return new EasingDesign(x => x * x * (3 - x) / 2);
    }

    /// <summary>三角関数</summary>
    public static EasingDesign Sine() {
      return new EasingDesign(x => 1 - Cos(x * PI / 2));
    }

    /// <summary>円弧</summary>
    public static EasingDesign Circle() {
      // Max keeps the square root's argument from going negative through float rounding or through
      // x outside 0..1 from a composed curve; a negative argument would make Sqrt return NaN.
      return new EasingDesign(x => 1 - Sqrt(Math.Max(0.0f, 1 - x * x)));
    }
 
    /// <summary>指数関数</summary>
    public static EasingDesign Exp() {
      // Starts at 2^-10 ≈ 0.00098 rather than 0 and reaches 1 at x=1.
      return new EasingDesign(x => Pow(2, -(1 - x) * 10));
    }

    /// <summary>
    /// Reaches 1 at x=1 and starts at 1/basev, e.g. basev 4 gives 0.25 at x=0.
    /// </summary>
    public static EasingDesign Exp(float basev) {
      return new EasingDesign(x => Pow(basev, -(1 - x)));
    }

    /// <summary>後退</summary>
    public static EasingDesign Back() {
      // Dips below 0 first, returns to 0 at x≈0.63 and reaches 1 at x=1.
      return new EasingDesign(x => x * x * (2.70158f * x - 1.70158f));
    }

    /// <summary>少し後退</summary>
    public static EasingDesign SoftBack() {
      // Negative on 0..0.5, e.g. x=0.25 gives 0.0625*(-0.5) = -0.03125; it is 0 at 0.5 and 1 at 1.
      return new EasingDesign(x => x * x * (2 * x - 1));
    }

    /// <summary>弾力</summary>
    public static EasingDesign Elastic() {
      // This polynomial is 0 at 0 and 1 at 1, and at 0.5 it gives 1.75-6.5625+7.5-2.5 = 0.1875.
      return new EasingDesign(x => 56 * Pow5(x) - 105 * Pow4(x) + 60 * Pow3(x) - 10 * Pow2(x));
    }

    /// <summary>バウンド</summary>
    public static EasingDesign Bounce() {
      return new EasingDesign(x => {
        // Each pass halves f, starting from 8, while b counts down 3, 2, 1, 0. The loop stops at
        // the first f where x >= (f-1)/11, so the thresholds are 7/11, 3/11, 1/11 and 0, and a
        // keeps that f to select one parabolic arc.
        float a = 0.0f, b = 4.0f, c, f;
        do {
          c = x;
          a = f = Pow(2.0f, b -= 1.0f);
        } while (c < (f - 1.0f) / 11.0f);
        // For x >= 7/11 the loop leaves a=8 and b=3, so this reduces to 1 - 7.5625*(1-x)^2, which
        // is 0 at x=7/11 and 1 at x=1; at x=0 the arcs give 1/64 - 7.5625/484 = 0.
        return 1.0f / Pow(4, 3 - b) - 7.5625f * Pow2((a * 3.0f - 2.0f) / 22.0f - x);
      });
    }

    /// <summary>コンストラクタ</summary>
    /// <param name="func">元になる関数</param>
    public EasingDesign(Func<float, float> func) {
      this.func = func;
    }

    /// <summary>加速</summary>
    public EasingDesign In() {
      // A curve is already the accelerating form as built, and curves are immutable, so the same
      // instance can be returned.
      return this;
    }

    /// <summary>減速</summary>
    public EasingDesign Out() {
      // Mirrors the curve through its centre, e.g. Quad().Out() at 0.5 gives 1 - 0.25 = 0.75.
      return new EasingDesign(x => 1.0f - func(1.0f - x));
    }

    /// <summary>加減速</summary>
    public EasingDesign InOut() {
      // Runs the curve at double speed over each half, e.g. Quad at 0.25 gives f(0.5)/2 = 0.125,
      // and at 0.75 it gives 1 - 0.125 = 0.875.
      return new EasingDesign(x => x < 0.5 ? func(2 * x) / 2.0f : 1.0f - func(2.0f - 2.0f * x) / 2.0f);
    }

    /// <summary>合成</summary>
    public EasingDesign Compose(EasingDesign other) {
      // The other curve runs first and its output is fed straight into this one without clamping.
      return new EasingDesign(x => func(other.func(x)));
    }

    /// <summary>連結</summary>
    public EasingDesign AndThen(EasingDesign other) {
      // The reverse order of Compose: this curve runs first, then the other.
      return new EasingDesign(x => other.func(func(x)));
    }

    /// <summary>内分</summary>
    public static EasingDesign DividingPoint(EasingDesign start, EasingDesign goal, float ratio1, float ratio2) {
      // Blends the two curves point by point with the weights used by the private overload.
      return new EasingDesign(x => DividingPoint(start.func(x), goal.func(x), ratio1, ratio2));
    }

    /// <summary>内分</summary>
    public static EasingDesign DividingPoint(EasingDesign start, EasingDesign goal, float ratio) {
      // The ratios sum to 1, so the result is (1-ratio)*start + ratio*goal; for example ratio 0.25
      // gives 0.75*start + 0.25*goal.
      return DividingPoint(start, goal, ratio, 1.0f - ratio);
    }

    /// <summary>外分</summary>
    public static EasingDesign ExternallyDividingPoint(EasingDesign start, EasingDesign goal, float ratio1, float ratio2) {
      // Negating ratio1 extrapolates beyond goal, e.g. ratio1=2, ratio2=1 gives (start -
      // 2*goal)/(1-2) = 2*goal - start.
      return DividingPoint(start, goal, -ratio1, ratio2);
    }

    private static float DividingPoint(float start, float goal, float ratio1, float ratio2) {
      // ratio1 and ratio2 must not sum to zero, because their sum is the divisor.
      return (start * ratio2 + goal * ratio1) / (ratio1 + ratio2);
    }

    /// <summary>積</summary>
    public static EasingDesign Product(EasingDesign easing1, EasingDesign easing2) {
      return new EasingDesign(x => easing1.func(x) * easing2.func(x));
    }

    /// <summary>取得</summary>
    /// <param name="x">0～1の値</param>
    /// <returns>関数の値</returns>
    public float Value(float x) {
      // Input outside 0..1 is pinned to the nearest end, so Value(-3) equals Value(0).
      x = x < 0 ? 0.0f : x;
      x = x > 1 ? 1.0f : x;
      return func(x);
    }

    /// <summary>入力の値域</summary>
    /// <param name="inMin">入力の最小値</param>
    /// <param name="inMax">入力の最大値</param>
    public Easing InputRange(float inMin, float inMax) {
      // Passes this curve to Easing with input bounds inMin..inMax and output bounds 0..1.
      return new Easing(this, inMin, inMax, 0.0f, 1.0f);
    }

    /// <summary>入力の値域</summary>
    /// <param name="inMax">入力の最大値</param>
    public Easing InputRange(float inMax) {
      return new Easing(this, 0.0f, inMax, 0.0f, 1.0f);
    }

    /// <summary>開始と終了の値</summary>
    /// <param name="start">開始</param>
    /// <param name="goal">終了</param>
    public Easing StartGoal(float start, float goal) {
      return new Easing(this, 0, 1, start, goal);
    }

    /// <summary>ベクトル</summary>
    public EasingVector2 StartGoal(Vector2 start, Vector2 goal) {
      return new EasingVector2(this, 0.0f, 1.0f, start, goal);
    }

    //以下は非公開のメソッド
    /// <summary>円周率</summary>
    private static readonly float PI = 3.141592654f;

    private static float Id(float x) { return x; }

    private static float Pow2(float x) { return x * x; }

    private static float Pow3(float x) { return x * x * x; }

    private static float Pow4(float x) { return x * x * x * x; }

    private static float Pow5(float x) { return x * x * x * x * x; }

    private static float Sqrt(float x) { return (float)Math.Sqrt(x); }

    private static float Sin(float x) { return (float)Math.Sin(x); }

    private static float Cos(float x) { return (float)Math.Cos(x); }

    private static float Pow(float basev, float exp) { return (float)Math.Pow(basev, exp); }
  }
}
