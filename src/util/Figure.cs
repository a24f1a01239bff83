/*
 * Builds an integer square Rectangle of side size centred on a point, rounding by adding 0.5 and
 * then truncating.
 */
using Microsoft.Xna.Framework;

namespace SharedProject1.util {
  static class Figure {

    public static Rectangle GetRect(this Vector2 center, float size) {
      var lefttop = center - new Vector2(size, size) / 2;
      return new Rectangle(Round(lefttop.X), Round(lefttop.Y), Round(size), Round(size));
    }
    private static int Round(float x) {
      return (int)(x + 0.5f);
    }
  }
}
