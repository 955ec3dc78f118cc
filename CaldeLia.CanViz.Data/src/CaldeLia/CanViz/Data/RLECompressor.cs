using System.Collections.Generic;
using System.Linq;

namespace CaldeLia.CanViz.Data {
	/// <summary>
	/// removes duplicate pixel bytes
	/// </summary>
	public class RLECompressor {
		IEnumerable<byte> CreateChunk(int count, int pixel) {
			if(count == 1) {
				yield return (byte)((pixel >> 17) & 0x7F);
				yield return (byte)(pixel >> 8);
				yield return (byte)pixel;
			}
			else {
				yield return (byte)(count | 0x80);
				yield return (byte)(pixel >> 16);
				yield return (byte)(pixel >> 8);
				yield return (byte)pixel;
			}
		}

		/// <summary>
		/// compresses pixels
		/// </summary>
		/// <param name="data">data to compress</param>
		/// <returns>compressed data</returns>
		public IEnumerable<byte> Compress(int[] data) {
			int count = 1;
			int pixel = data.First();
			foreach(int d in data.Skip(1)) {
				if(d == pixel) {
					if(count == 127) {
						foreach(byte b in CreateChunk(count, pixel))
							yield return b;
						count = 1;
					}
					else
						++count;
				}
				else {
					foreach(byte b in CreateChunk(count, pixel))
						yield return b;
					count = 1;
					pixel = d;
				}
			}

			foreach(byte b in CreateChunk(count, pixel))
				yield return b;
		}

		/// <summary>
		/// decompresses data
		/// </summary>
		/// <param name="data">data to decompress</param>
		/// <returns>decompressed data</returns>
		public IEnumerable<byte> Decompress(IEnumerable<byte> data) {
			byte[] tpixel = new byte[3];
			int repeat = 0;
			int pick = -1;
			foreach(byte b in data) {
				if(pick == -1) {
					if((b & 0x80) != 0) {
						repeat = (b & 0x7F);
						pick = 0;
					}
					else {
						repeat = 1;
						tpixel[0] = b;
						pick = 1;
					}
				}
				else {
					tpixel[pick++] = b;
					if(pick == 3) {
						if(repeat == 1)
							tpixel[0] <<= 1;

						for(int r = 0; r < repeat; ++r) {
							yield return tpixel[0];
							yield return tpixel[1];
							yield return tpixel[2];
						}

						pick = -1;
					}
				}
			}
		}
	}
}
