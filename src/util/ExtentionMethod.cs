/*
 * Adds extension methods for inclusive bound checks on comparable values and for in-place list
 * shuffling, delegating to Range and MyRandom.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharedProject1.util {
  public static class ExtentionMethod {

    /// <summary>
    /// Both ends are inclusive: 3.IsBetween(3, 5) is true.
    /// </summary>
    public static bool IsBetween<T>(this T value, T min, T max) where T : IComparable<T> {
      return min.CompareTo(value) <= 0 && value.CompareTo(max) <= 0;
    }

    public static bool IsWithin<T>(this T value, Range<T> range) where T : IComparable<T> {
      return range.Contains(value);
    }

    public static void Shaffle<T>(this List<T> list) {
      MyRandom.Shaffle(list);
    }
  }
}
