/*
 * Transforms bytes one at a time by XORing each with a key byte from the base class. The original
 * input byte is then fed back into the key state, so each output depends on all earlier input.
 * That state persists across calls, so blocks must be passed in stream order.
 */
using System;
using System.Security.Cryptography;

namespace Crc32Streaming
{
    class Crc32CryptoTransform : SymmetricTransformBase, ICryptoTransform, IDisposable
    {
        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            byte[] output;
            output = new byte[inputCount];
            // The final block is handled like any other. A zero count returns an empty array.
            TransformBlock(inputBuffer, inputOffset, inputCount, output, 0);
            return output;
        }

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            int index; byte plain;
            for (index = inputOffset; index < inputOffset + inputCount; index++)
            {
                // The key byte is read before UpdateKeys runs, and the update takes the input byte
                // rather than the output. Swapping either choice changes every following byte.
                plain = inputBuffer[index]; outputBuffer[outputOffset++] = (byte)(inputBuffer[index] ^ GetKeyByte()); UpdateKeys(plain);
            }
            return inputCount;
        }

        public bool CanReuseTransform { get { return true; } }
        public int InputBlockSize { get { return 1; } }
        public int OutputBlockSize { get { return 1; } }
        public bool CanTransformMultipleBlocks { get { return true; } }
        /// <summary>
        /// Disposing clears the key state through the base class.
        /// </summary>
        public void Dispose() { ClearKeys(); }
    }
}
