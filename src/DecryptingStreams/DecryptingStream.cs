/*
 * Decrypts a source stream for reading only and checks a trailing 10-byte checksum at the end of
 * the data. Read keeps ciphertext in a shared buffer and tops it up to one block through
 * ReadSourceBlock. It decrypts into the caller's array through TransformInputBlock. Once less than
 * a block arrives, it compares FinishTransform's result with the final 10 buffered bytes.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace DecryptingStreams
{
	internal partial class DecryptingStream : CryptoStream
	{
		/// <summary>
		/// Runs LoadDependencies once, before the type is first used.
		/// </summary>
		static DecryptingStream()
		{
			LoadDependencies();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			int total = 0;
			while (total < count)
			{
				int available = _bufferLength - _bufferPosition;
				// This is the number of bytes to request so that a full block is buffered.
				int needed = _blockSize - available;
				// When the free space after _bufferLength is too small, the unread bytes are moved
				// to the front of the buffer so the request fits.
				if (((Array)_buffer).Length - _bufferLength < needed)
				{
					int target = 0;
					for (int source = _bufferPosition; source < _bufferLength; source++)
					{
						((byte[])_buffer)[target] = ((byte[])_buffer)[source];
						target++;
					}
					_bufferLength -= _bufferPosition;
					_bufferPosition = 0;
				}
				// Stream.Read may return fewer bytes than asked, and zero at end of stream.
				int received = ReadSourceBlock(_source, _buffer, _bufferLength, needed);
				_bufferLength += received;
				available = _bufferLength - _bufferPosition;
				// Less than a block left means end of data, and the last 10 bytes are the
				// checksum. With 25 left, 15 are decrypted and 10 compared; when the caller
				// asked for fewer, the rest waits for the next Read.
				if (available < _blockSize)
				{
					// With exactly 10 bytes left, only the checksum remains, so nothing is
					// decrypted.
					if (available > 10)
					{
						int last = Math.Min(available - 10, count - total);
						TransformInputBlock(_transform, _buffer, _bufferPosition, last, buffer, offset);
						total += last;
						_bufferPosition += last;
						// The caller's count ran out before the checksum was reached, so the check
						// is deferred.
						if (available - last > 10)
						{
							return total;
						}
					}
					else if (available < 10)
					{
						throw new Exception(p0nMo0RgqqSrK54mwX.ResourceStrings.qi4iZvjogd(12408));
					}
					byte[] check = (byte[])FinishTransform(_transform);
					for (int i = 0; i < 10; i++)
					{
						if (check[i] != ((byte[])_buffer)[_bufferPosition + i])
						{
							throw new Exception(p0nMo0RgqqSrK54mwX.ResourceStrings.qi4iZvjogd(12474));
						}
					}
					return total;
				}
				// No more than the caller asked for is decrypted; the rest of the block waits for
				// the next Read.
				int step = Math.Min(16, count - total);
				TransformInputBlock(_transform, _buffer, _bufferPosition, step, buffer, offset);
				total += step;
				offset += step;
				_bufferPosition += step;
			}
			return total;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}
		internal static void Initialize()
		{
			GVoDERYZWJGWJjF9brh.RuntimeInitializer.pOUmYLRzCVcVu();
		}
		internal static bool CanAdvance()
		{
			return true;
		}
		internal static bool IsExhausted()
		{
			return false;
		}
		internal static int ReadSourceBlock(object source, object buffer, int offset, int count)
		{
			// The return value is the stream's byte count, passed through unchanged.
			return ((Stream)source).Read((byte[])buffer, offset, count);
		}
		internal static int TransformInputBlock(object transform, object inputBuffer, int inputOffset, int inputCount, object outputBuffer, int outputOffset)
		{
			return ((aDA8FkhVwR5X64Tgwr.BlockTransformer)transform).TransformBlock((byte[])inputBuffer, inputOffset, inputCount, (byte[])outputBuffer, outputOffset);
		}
		internal static object FinishTransform(object transform)
		{
			return ((aDA8FkhVwR5X64Tgwr.BlockTransformer)transform).V89ctNJZnO();
		}
		internal static void LoadDependencies()
		{
			Gf2x8MY9B6HCfO4ZdFN.Bootstrapper.kLjw4iIsCLsZtxc4lksN0j();
		}
	}
}
