/*
 * Builds a SharpZipLib tagged-data entry from a tag and a byte slice.
 */
using System.IO.Compression;
using System.Management;

namespace ZipExtras
{
	internal interface ITaggedDataFactory
	{
		ICSharpCode.SharpZipLib.Zip.ITaggedData CreateTaggedData(short tag, byte[] data, int offset, int count);
	}
}
