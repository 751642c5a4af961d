/*
 * Holds a growable list of bytes with operations to append, search, slice, delete and access
 * single bytes. All multi-byte searches go through isMatch, which compares a candidate with a
 * snapshot array at one offset. String overloads turn text into bytes through StringUtil, and
 * ToString and Substring convert back the same way.
 */
using System.Collections.Generic;
using System;

namespace LanriTo
{
	public class ByteBuffer
	{
		/// <summary>
		/// This list is the only state, and every member reads or changes it directly.
		/// </summary>
		List<byte> buffer;

		public ByteBuffer()
		{
			buffer = new List<byte>();
		}

		#region Appending
		public void Append(byte[] bytes)
		{
			buffer.AddRange(bytes);
		}

		/// <summary>
		/// Only the first count bytes of the array are added; a count larger than the array makes
		/// the copy in getBytes throw.
		/// </summary>
		public void Append(byte[] bytes,int count)
		{
			buffer.AddRange(getBytes(bytes,count));
		}

		public void Append(byte b)
		{
			buffer.Add(b);
		}

		public void Clear()
		{
			buffer.Clear();
		}
		#endregion

		#region Length
		public int Length()
		{
			return buffer.Count;
		}
		#endregion

		#region Searching
		public int IndexOf(byte search)
		{
			return buffer.IndexOf (search);
		}

		public int IndexOf(string search)
		{
			return IndexOf(getBytes(search));
		}

		/// <summary>
		/// Tries every start offset in turn and returns the first hit. An empty search matches at 0
		/// in a non-empty buffer and gives -1 in an empty one.
		/// </summary>
		public int IndexOf(byte[] search)
		{
			var array = buffer.ToArray ();
			for (int i = 0; i < buffer.Count; i++) {
				if (isMatch(array, i, search)) {
					return i;	
				}
			}

			return -1;
		}

		public int IndexOf(ByteBuffer search)
		{
			return IndexOf(search.ToArray());
		}

		public bool Contains(ByteBuffer msg)
		{
			return (IndexOf(msg) >= 0);
		}

		public bool Contains(string msg)
		{
			return (IndexOf(msg) >= 0);
		}

		public bool Contains(byte msg)
		{
			return (IndexOf(msg) >= 0);
		}

		/// <summary>
		/// This is true only when the earliest occurrence is at 0, because IndexOf stops at the
		/// first match it finds.
		/// </summary>
		public bool StartsWith(ByteBuffer msg)
		{
			return (IndexOf(msg) == 0);
		}

		public bool StartsWith(string msg)
		{
			return (IndexOf(msg) == 0);
		}

		public bool StartsWith(byte msg)
		{
			return (IndexOf(msg) == 0);
		}

		/// <summary>
		/// Checks only the tail: a 5-byte buffer and a 2-byte msg compare offsets 3 and 4. A longer
		/// msg gives a negative position, which returns false.
		/// </summary>
		public bool EndsWith(ByteBuffer msg)
		{
			var array = buffer.ToArray ();
			return isMatch(array, array.Length - msg.Length(), msg.ToArray());
		}

		public bool EndsWith(string msg)
		{
			var array = buffer.ToArray ();
			return isMatch(array, array.Length - msg.Length, StringUtil.toByteArray(msg));
		}

		public bool EndsWith(byte msg)
		{
			var array = buffer.ToArray ();
			return isMatch(array, array.Length - 1, new byte[]{msg});
		}
		#endregion

		#region Retrieval
		public ByteBuffer SubByteBuffer(int startIndex, int count)
		{
			ByteBuffer sub = new ByteBuffer ();
			sub.Append (buffer.GetRange (startIndex, count).ToArray ());
			return sub;
		}

		/// <summary>
		/// Indices count characters of the converted string, not bytes of the buffer.
		/// </summary>
		public string Substring(int startIndex, int count)
		{
			return ToString ().Substring (startIndex, count);
		}

		public override string ToString()
		{
			return StringUtil.toString(buffer.ToArray());
		}

		public byte[] ToArray()
		{
			return buffer.ToArray();
		}
		#endregion

		#region Deleting
		public void Delete(int startIndex, int count)
		{
			buffer.RemoveRange(startIndex, count);
		}

		public void DeleteAll(byte value)
		{
			buffer.RemoveAll (x => x == value);
		}
			
		/// <summary>
		/// Removes from startIndex through the end of the first match of item; a missing item or
		/// any out-of-range removal is silently ignored, leaving the buffer unchanged.
		/// </summary>
		public void Remove(int startIndex, string item)
		{
			try
			{
			int index = IndexOf (item);
			// For abcXYZdef with startIndex 0 and item XYZ, index is 3 and 6 bytes are removed,
			// leaving def.
			if (index >= 0)
				buffer.RemoveRange(startIndex, index + item.Length - startIndex);
			}
			catch { }
		}
		#endregion

		#region Per Item
		public byte ByteAt(int index)
		{
			return buffer[index];
		}

		public void SetByteAt(int index, byte value)
		{
			buffer[index] = value;
		}
		#endregion

		#region Helpers
		byte[] getBytes(string str)
		{
			return StringUtil.toByteArray(str);
		}

		byte[] getBytes(byte[] array, int count)
		{
			byte[] bytes = new byte[count];
			Buffer.BlockCopy (array, 0, bytes, 0, count);
			return bytes;
		}

		bool isMatch(byte[] array, int position, byte[] candidate)
		{
			if (position < 0)
				return false;

			// Keeps position + i inside the array for the loop below.
			if (candidate.Length > (array.Length - position))
				return false;

			for (int i = 0; i < candidate.Length; i++)
				if (array [position + i] != candidate [i])
					return false;

			return true;
		}
		#endregion
	}
}
