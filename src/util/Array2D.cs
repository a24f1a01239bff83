/*
 * Fixed-size grid stored as a list of row lists, addressed as [y, x], while every callback and
 * predicate takes (x, y). It is built from a jagged array, a fill value or a per-cell function.
 * WhereIndex yields the cells of the whole grid, or of an inclusive clipped rectangle, that pass a
 * test; Select maps cells together with their coordinates. Enumeration and every query visit rows
 * top to bottom and cells left to right.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SharedProject1.util
{
    public class Array2D<T> : IEnumerable<T>
    {
        public readonly int Width;
        public readonly int Height;
        private readonly List<List<T>> array2d;

        /// <summary>
        /// The same value fills every cell; for a reference type, every cell holds that one object.
        /// </summary>
        public Array2D(int width, int height, T value) : this(width, height, (x, y) => value) { }
        public Array2D(T[][] array)
        {
            this.Height = array.Length;
            // An empty outer array gives a 0x0 grid whose row list stays null, so the indexer
            // throws while enumeration yields nothing.
            if (this.Height == 0)
            {
                this.Width = 0;
                return;
            }

            // Width comes from the first row; every later row must be at least that long, and
            // longer rows are cut to it.
            this.Width = array[0].Length;
            this.array2d = new List<List<T>>(this.Height);
            for(int y = 0; y < this.Height; y++)
            {
                this.array2d.Add(new List<T>(this.Width));
                for(int x = 0; x < this.Width; x++)
                {
                    this.array2d[y].Add(array[y][x]);
                }
            }

        }

        public Array2D(int width, int height, Func<int, int, T> func)
        {
            // Zero width or height is allowed and gives empty rows or no rows.
            if (width < 0 || height < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            Width = width;
            Height = height;
            array2d = new List<List<T>>(height);
            for (int y = 0; y < height; y++)
            {
                array2d.Add(new List<T>(width));

                for (int x = 0; x < width; x++)
                {
                    array2d[y].Add(func(x, y));
                }
            }
        }

        /// <summary>
        /// Static on the generic class, so it is called as Array2D&lt;X&gt;.OfNulls&lt;Y&gt;; the
        /// class's own T plays no part, and the result is a grid of Y.
        /// </summary>
        public static Array2D<TClass> OfNulls<TClass>(int width, int height) where TClass : class
        {
            return new Array2D<TClass>(width, height, ((x, y) => default(TClass)));
        }

        public T this[int y, int x]
        {
            get => array2d[y][x];
            set => array2d[y][x] = value;
        }

        public IEnumerable<T> WhereIndex(Func<int, int, bool> indexPredicate)
        {
            for (var y = 0; y < this.Height; y++)
            {
                for (var x = 0; x < this.Width; x++)
                {
                    if (indexPredicate(x, y))
                    {
                        yield return this.array2d[y][x];
                    }
                }
            }
        }

        public IEnumerable<T> WhereIndex(int xmin, int xmax, int ymin, int ymax, Func<int, int, bool> indexPredicate)
        {
            // Bounds are inclusive. The result is empty when a range is reversed or lies wholly
            // off one side; otherwise the range is clipped. For width 5, xmin -2 and xmax 3 scan x
            // 0..3, while xmin 6 and xmax 8 yield nothing.
            if (xmin > xmax || ymin > ymax) yield break;
            if (xmin < 0 && xmax < 0 || this.Width <= xmin && this.Width <= xmax
                || ymin < 0 && ymax < 0 || this.Height <= ymin && this.Height <= ymax) yield break;

            xmin = Clamp(xmin, 0, this.Width - 1);
            xmax = Clamp(xmax, 0, this.Width - 1);
            ymin = Clamp(ymin, 0, this.Height - 1);
            ymax = Clamp(ymax, 0, this.Height - 1);

            for (var y = ymin; y <= ymax; y++)
            {
                for (var x = xmin; x <= xmax; x++)
                {
                    if (indexPredicate(x, y))
                    {
                        yield return this.array2d[y][x];
                    }
                }
            }
        }

        /// <summary>
        /// Same clipping as the overload above, yielding every cell in the rectangle.
        /// </summary>
        public IEnumerable<T> WhereIndex(int xmin, int xmax, int ymin, int ymax)
        {
            if (xmin > xmax || ymin > ymax) yield break;
            if (xmin < 0 && xmax < 0 || this.Width <= xmin && this.Width <= xmax
                || ymin < 0 && ymax < 0 || this.Height <= ymin && this.Height <= ymax) yield break;

            xmin = Clamp(xmin, 0, this.Width - 1);
            xmax = Clamp(xmax, 0, this.Width - 1);
            ymin = Clamp(ymin, 0, this.Height - 1);
            ymax = Clamp(ymax, 0, this.Height - 1);

            for (var y = ymin; y <= ymax; y++)
            {
                for (var x = xmin; x <= xmax; x++)
                {
                    yield return this.array2d[y][x];
                }
            }
        }

        public bool IsWithin(int x, int y)
        {
            // Checks x against 0 and Width-1 and y against 0 and Height-1 through IsBetween; the
            // arguments are in (x, y) order, unlike the indexer.
            return x.IsBetween(0, this.Width - 1) && y.IsBetween(0, this.Height - 1);
        }

        public IEnumerable<TResult> Select<TResult>(Func<T, int, int, TResult> selecter)
        {
            for (var y = 0; y < this.Height; y++)
            {
                for (var x = 0; x < this.Width; x++)
                {
                    yield return selecter(this.array2d[y][x], x, y);
                }
            }
        }

        private static int Clamp(int num, int min, int max)
        {
            if (num < min) return min;
            if (max < num) return max;
            return num;
        }

        /// <summary>
        /// Builds new row lists, so changing the result's structure leaves this grid alone, though
        /// reference-type cells are shared.
        /// </summary>
        public List<List<T>> ToListList()
        {
            var res = new List<List<T>>(this.Height);
            for (var y = 0; y < this.Height; y++)
            {
                res.Add(new List<T>(this.Width));
                for (var x = 0; x < this.Width; x++)
                {
                    res[y].Add(this.array2d[y][x]);
                }
            }
            return res;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int y = 0; y < this.Height; y++)
            {
                for (int x = 0; x < this.Width; x++)
                {
                    yield return this.array2d[y][x];
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
