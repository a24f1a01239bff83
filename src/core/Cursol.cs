/*
 * Index cursor starting at 0; Next and Prev move it by one, clamped to 0..len-1.
 */
using SharedProject1.util;
namespace SharedProject1.core {
	class Cursol {
		private readonly RangeInt range;
		public int Value { get; private set;}

		public Cursol (int len)
		{
			this.Value = 0;
			this.range = new RangeInt(0, len - 1);
		}

		public void Next() {
			Value = range.Clamp(Value+1);
		}

		public void Prev() {
			Value = range.Clamp(Value-1);
		}
	}
}
