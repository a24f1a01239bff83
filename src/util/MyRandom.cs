/*
 * Wraps one shared Random to provide uniform floats and ints, Gaussian samples, random points on
 * or inside circles and rectangles, list shuffling, and weighted choices. Every method draws from
 * the static rand field, so consecutive calls share one sequence. Most methods reject inverted
 * ranges or negative sizes with an exception before drawing.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharedProject1.util {
  public static class MyRandom {

    private static Random rand = new Random();

    public static float UnifUnit() {
      return (float)rand.NextDouble();
    }

    public static float Unif(float rangeMin, float rangeMax) {
      if (rangeMin > rangeMax) {
        throw new ArgumentException();
      }
      var nextFloat = (float)rand.NextDouble();
      // NextDouble is below 1, so rangeMax itself is excluded; e.g. range 2..5 with a draw of 0.5
      // gives 3.5.
      return rangeMin + nextFloat * (rangeMax - rangeMin);
    }

    public static int UnifInt(int rangeMin, int rangeMax) {
      if (rangeMin > rangeMax) {
        throw new ArgumentException();
      }
      // Next treats its upper bound as exclusive, so the +1 makes rangeMax reachable: UnifInt(1,
      // 6) yields 1 to 6. If rangeMax is int.MaxValue, the +1 wraps to int.MinValue and Next
      // throws.
      return rand.Next(rangeMin, rangeMax + 1);
    }

    public static float Distrib(Func<float, float> distribInverse) {
      // Inverse transform sampling: a uniform draw fed to an inverse cumulative distribution gives
      // a sample from that distribution.
      var unif = UnifUnit();
      return distribInverse(unif);
    }

    public static float Gaussian() {
      var x1 = UnifUnit();
      var x2 = UnifUnit();
      // Box–Muller transform that returns one standard normal value with mean 0 and standard
      // deviation 1.
      return (float)(Math.Sqrt(-2.0 * Math.Log(x1)) * Math.Cos(2.0 * Math.PI * x2));
    }

     public static float Gaussian(float mean, float sd) {
      if (sd < 0.0f) {
        throw new ArgumentOutOfRangeException();
      }
      return mean + sd * Gaussian();
    }

    /*
     * 円周上のランダムな座標のベクトルを返す
     */
    public static Vector2 OnCircle(float radius) {
      if (radius < 0.0f) {
        throw new ArgumentOutOfRangeException();
      }
      var rad = Unif(0.0f, MathHelper.TwoPi);
      return new Vector2(radius * (float)Math.Cos(rad), radius * (float)Math.Sin(rad));
    }

    /*
     * 円上のランダムな座標のベクトルを返す
     */
    public static Vector2 OnCircle(float radius, Vector2 center) {
      return center + OnCircle(radius);
    }

    /*
     * 円周上、円の内部のランダムな座標のベクトルを返す
     */
    public static Vector2 InteriorCircle(float radius) {
      if (radius < 0.0f) {
        throw new ArgumentOutOfRangeException();
      }

      // Taking the square root of a uniform draw over 0..r² spreads points evenly over the disc's
      // area instead of bunching them near the centre; for example, with r=2 a draw of 1 gives
      // radius 1.
      var circleRadius = (float)Math.Sqrt(Unif(0.0f, radius * radius));
      return OnCircle(circleRadius);
    }

    /*
     * 円の内部のランダムな座標のベクトルを返す
     */
    public static Vector2 InteriorCircle(float radius, Vector2 center) {
      return center + InteriorCircle(radius);
    }

    /*
     * 四角形の辺上のランダムな座標のベクトルを返す
     */
    public static Vector2 OnRect(Vector2 lefttop, float width, float height) {
      if (width < 0.0f || height < 0.0f) {
        throw new ArgumentOutOfRangeException();
      }

      var rightbottom = lefttop + new Vector2(width, height);

      // Unrolls the perimeter into one line of length 2(w+h). The first w covers the edge through
      // lefttop, the next w runs back along the opposite edge from rightbottom, and the two h
      // segments cover the side edges. For example, w=4, h=2 and x=5 gives rx=1 and the point
      // rightbottom-(1,0).
      var x = Unif(0.0f, 2 * (width + height));

      if (0.0f <= x && x <= width) {
        return lefttop + new Vector2(x, 0.0f);
      }
      else if ((width < x) && x <= 2 * width) {
        var rx = x - width;
        return rightbottom + new Vector2(-rx, 0.0f);
      }
      else if (2 * width < x && x <= 2 * width + height) {
        var vy = x - 2 * width;
        return lefttop + new Vector2(0.0f, vy);
      }
      else {
        var by = x - 2 * width - height;
        return rightbottom + new Vector2(0.0f, -by);
      }
    }

    /*
     * 四角形の内部のランダムな座標のベクトルを返す
     */
    public static Vector2 InteriorRect(Vector2 lefttop, float width, float height) {
      if (width < 0.0f || height < 0.0f) {
        throw new ArgumentException();
      }

      var x = Unif(lefttop.X, lefttop.X + width);
      var y = Unif(lefttop.Y, lefttop.Y + height);
      return new Vector2(x, y);
    }

    /*
     * リストをシャッフルする
     */
    public static void Shaffle<T>(IList<T> list) {
      // Fisher–Yates shuffle: each slot swaps with a slot chosen from itself to the end,
      // inclusive; empty and one-element lists are left unchanged.
      for (int i = 0; i < list.Count - 1; i++) {
        var j = UnifInt(i, list.Count - 1);
        T tmp = list[i];
        list[i] = list[j];
        list[j] = tmp;
      }
    }

    /*
     * startからstartの+countの数までの昇順の整数をシャッフルして返す。
     * (Ex. ShaffleRange(3,5) -> List(3,7,4,5,6))
     */
    public static List<int> ShaffleRange(int start, int count) {
      if (count < 0) {
        throw new ArgumentOutOfRangeException();
      }
      // A count of 0 gives an empty list.
      var result = Enumerable.Range(start, count).ToList();
      Shaffle(result);
      return result;
    }

    
    public static bool ProbBool(float prob) {
      if (!prob.IsBetween(0, 1)) {
        throw new ArgumentOutOfRangeException();
      }
      // UnifUnit is below 1, so prob 1 always returns true, while prob 0 returns true only on a
      // draw of exactly 0.
      return UnifUnit() <= prob;
    }

    /*
     * 引数に与えたリストの合計がだいたい1以下だといいと思う。
     */
    public static int ProbIndex(IEnumerable<float> problist) {
      var sum = 0.0f;
      var unif = UnifUnit();
      var index = 0;
      // Walks the cumulative sum, e.g. for [0.2, 0.5, 0.3] a draw of 0.6 falls in 0.2..0.7 and
      // returns index 1. Both bounds are inclusive, so a draw on a shared boundary goes to the
      // earlier index. A draw above the total sum reaches the throw.
      foreach (var prob in problist) {
        if (!prob.IsBetween(0,1)) {
          throw new ArgumentException();
        }
        if (unif.IsBetween(sum, sum + prob)) {
          return index;
        }
        sum += prob;
        index++;
      }
      throw new ArgumentException("多分、引数のリストの和が1でない。");
    }

    /*
     * インデックスでなく、中身が確率のリストから選ぶバージョン
     */
    public static T ProbElement<T>(IEnumerable<T> source, Func<T, float> probfunc) {
      var sum = 0.0f;
      var unif = UnifUnit();
      foreach (var obj in source) {
        // probfunc is called on each element visited until one is chosen, and elements after the
        // choice are not evaluated.
        var prob = probfunc(obj);
        if (!prob.IsBetween(0, 1)) {
          throw new ArgumentException();
        }
        if (unif.IsBetween(sum, sum + prob)) {
          return obj;
        }
        sum += prob;
      }

      throw new ArgumentException("多分、確率の和が1でない。");
    }

    public static T UnifElement<T>(IList<T> list) {
      var count = list.Count;

      if (count == 0) {
        throw new ArgumentException();
      }
      var unif = UnifUnit();
      // For example, count 5 and a draw of 0.43 give index 2.
      var randIndex = (int)(count * unif);
      // Clamping guards the count*unif product from rounding up to count.
      randIndex = Clamp(randIndex, 0, list.Count - 1);
      return list[randIndex];
    }

    public static T UnifElement<T>(params T[] args) {
      return UnifElement((IList<T>)args);
    }

    private static int Clamp(int num, int rangeMin, int rangeMax) {
      if (num < rangeMin) {
        return rangeMin;
      }
      else if (rangeMax < num) {
        return rangeMax;
      }
      else {
        return num;
      }
    }
  }
}
