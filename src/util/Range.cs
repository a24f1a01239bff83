/*
 * Inclusive ranges over comparable values, plus float and int variants that wrap values around.
 * The constructor rejects max < min, so Min <= Max holds for every instance.
 */
using System;
using Microsoft.Xna.Framework;

namespace SharedProject1.util {

  public class RangeFloat : Range<float> {
    public RangeFloat(float min, float max) : base(min, max) {
    }

    public float WrapAround(float value) {
      if (Min == Max) {
        return value;
      }
      // The period is Max-Min, so Max maps back to Min; e.g. for 0..360, -30 gives
      // ((-30%360)+360)%360 = 330 and 360 gives 0.
      return Mod(value - Min, Max - Min) + Min;
    }
    float Mod(float a, float b) {
      return (a % b + b) % b;  // 余
    }
  }

  public class RangeInt : Range<int> {
    public RangeInt(int min, int max) : base(min, max) {
    }
    public int WrapAround(int value) {
      if (Min == Max) {
        return value;
      }
      // The period is Max-Min+1, so Max stays reachable: for 1..3, 4 gives 1 and 0 gives
      // Mod(-1,3)+1 = 3.
      return Mod(value - Min, Max - Min + 1) + Min;
    }
    int Mod(int a, int b) {
      // Adding b before the second % keeps the remainder non-negative when a is negative.
      return (a % b + b) % b;  // 余
    }
  }

  /*
   * 数学的な範囲の情報を管理する
   */
  public class Range<T> where T : IComparable<T> {
   

    public readonly T Min;
    public readonly T Max;

    public Range(T min, T max) {
      if (max.CompareTo(min) < 0) {
        throw new ArgumentException();
      }
      Min = min;
      Max = max;
    }

    /*
     * 値が範囲に含まれるかチェックする
     */
    public bool Contains(T value) {
      return value.IsBetween(Min, Max);
    }
    /*
     * 他の範囲情報が自分に含まれるかチェックする
     */
    public bool Includes(Range<T> other) {
      return Contains(other.Min) && Contains(other.Max);
    }

    /*
     * 値が範囲内になるように制限する
     */
    public T Clamp(T value) {
      if (value.CompareTo(Min) < 0) {
        return Min;
      }
      else if (Max.CompareTo(value) < 0) {
        return Max;
      }
      else {
        return value;
      }
    }

    /*
     * 他の範囲情報と重なりがあるかチェックする
     */
    public bool Intersects(Range<T> other) {
      // Ranges that only touch count as overlapping, e.g. 1..3 and 3..5.
      if (Max.CompareTo(other.Min) < 0) {
        return false;
      }
      if (other.Max.CompareTo(Min) < 0) {
        return false;
      }
      return true;
    }

    /*
     * 2つの範囲情報で重なっている範囲を取得する
     */
    public Range<T> Intersection(Range<T> other) {
      if (!Intersects(other)) {
        return null;
      }
      // When one range contains the other, the existing inner instance is returned rather than a
      // new one.
      if (Includes(other)) {
        return other;
      }
      if (other.Includes(this)) {
        return this;
      }
      if (Min.CompareTo(other.Min) < 0) {
        return new Range<T>(other.Min, Max);
      }
      if (other.Min.CompareTo(Min) < 0) {
        return new Range<T>(Min, other.Max);
      }
      return null;
    }
  }
}
