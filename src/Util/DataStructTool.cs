/*
 * Two growable bit sets keyed by integer index, each able to round-trip through a string. BitData
 * keeps four bits per hexadecimal character, and BaseBitData keeps eight bits per byte, exposed as
 * Base64. Setting an index past the end pads with zeros, and reading past the end reports the bit
 * as unset.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace SyreVik.Util
{
	public class BitData
	{
		public string BitString
		{
			get{ return mBitString.ToString();}
			set{ mBitString= new StringBuilder(value);}
		}
		protected StringBuilder mBitString = new StringBuilder("");

		public BitData(){}
		public BitData( string inBitString ){ BitString =inBitString; }
		public bool IsContainIndex( int inIndex )
		{	
			//每個匡位，有4個Bit
			int cIndex = inIndex/4;
			if(cIndex>=mBitString.Length) return false;
			
			// Example: index 6 reads character 1 with mask 1<<2 = 4, so a '4' or 'F' there reports
			// true.
			int tmpIndex = 1<< inIndex%4;
			int digitValue = Convert.ToInt32(mBitString[cIndex].ToString(), 16);
			
			return (tmpIndex&digitValue)>0;
		}
		public void SetIndex( int inIndex)
		{
			//每個匡位，有4個Bit
			int cIndex = inIndex/4;
			while(cIndex>=mBitString.Length){ mBitString.Append ('0'); }
			
			int tmpIndex 		= 1<< inIndex%4;
			int digitValue	= Convert.ToInt32(mBitString[cIndex].ToString(), 16);
			digitValue |= tmpIndex;
			// ToString("X") of a value from 0 to 15 gives one uppercase digit, so 10 becomes 'A'.
			mBitString[cIndex]		= digitValue.ToString ("X") [0];
		}
	}
	
	public class BaseBitData
	{
		public string BitString
		{
			set
			{
				Bytes.Clear();
				if(value.Length>0)
				{
					// Text that is not valid Base64 leaves the set empty instead of throwing.
					try{ Bytes.AddRange(Convert.FromBase64String(value)); }catch(Exception ){}
				}
			}
			get{ return Convert.ToBase64String(Bytes.ToArray()); }
		}
		
		
		List<Byte> 	Bytes = new List<byte>();
		
		public bool IsContainIndex( int inIndex )
		{	
			int cIndex = inIndex/8;
			if(cIndex>=Bytes.Count) return false;
			
			// Example: index 10 reads byte 1 with mask 1<<2 = 4.
			int tmpIndex		= 1<< inIndex%8;
			
			return (tmpIndex&Bytes[cIndex])>0;
		}
		public void SetIndex( int inIndex)
		{
			int cIndex = inIndex/8;
			while( cIndex>=Bytes.Count)
			{
				Bytes.Add (0x00);
			}
			byte tmpIndex 		= (byte)(1<< inIndex%8);
			Bytes[cIndex] 	= (byte)(Bytes[cIndex]|tmpIndex);
		}
	}
	
}
