/*
 * Pins the string forms of the two flag sets: BitData writes one hex digit per four flags, lowest
 * index first, and BaseBitData Base64-encodes one byte per eight flags; both grow only as far as
 * the highest set flag.
 */
using SyreVik.Util;
using Xunit;

namespace SyreVik.Tests
{
	public class BitDataTests
	{
		[Fact]
		public void BitData_SetsAndReadsFlagsAsHex()
		{
			BitData bits = new BitData();
			bits.SetIndex(0);
			bits.SetIndex(5);
			// Flag 0 is bit 0 of the first digit and flag 5 is bit 1 of the second, so the digits
			// are 1 and 2.
			Assert.Equal("12", bits.BitString);
			Assert.True(bits.IsContainIndex(5));
			Assert.False(bits.IsContainIndex(1));
		}

		[Fact]
		public void BitData_Rules()
		{
			Assert.False(new BitData("F").IsContainIndex(4));
			BitData grown = new BitData();
			grown.SetIndex(9);
			Assert.Equal("002", grown.BitString);
			BitData hex = new BitData("A");
			Assert.True(hex.IsContainIndex(1) && hex.IsContainIndex(3));
			Assert.False(hex.IsContainIndex(0) || hex.IsContainIndex(2));
		}

		[Fact]
		public void BaseBitData_SetsAndReadsFlagsAsBase64()
		{
			BaseBitData bits = new BaseBitData();
			bits.SetIndex(0);
			bits.SetIndex(9);
			// Flags 0 and 9 give the bytes 1 and 2, which Base64 writes as AQI=.
			Assert.Equal("AQI=", bits.BitString);
			Assert.True(bits.IsContainIndex(9));
			Assert.False(bits.IsContainIndex(8));
		}

		[Fact]
		public void BaseBitData_Rules()
		{
			BaseBitData invalid = new BaseBitData();
			invalid.BitString = "not base64!";
			Assert.False(invalid.IsContainIndex(0));
			Assert.Equal("", invalid.BitString);
			BaseBitData grown = new BaseBitData();
			grown.SetIndex(17);
			Assert.Equal(new byte[] { 0, 0, 2 }, System.Convert.FromBase64String(grown.BitString));
			BaseBitData copy = new BaseBitData();
			copy.BitString = grown.BitString;
			Assert.True(copy.IsContainIndex(17));
			Assert.False(copy.IsContainIndex(16));
		}
	}
}
