/*
 * Round-trips a sample object through the binary, SOAP and XML save and load helpers, and checks
 * that each loader throws FileNotFoundException for a file that does not exist.
 */
using System;
using System.IO;
using JalveLia.Common;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
    [Serializable]
    public class Sample
    {
        public string Name;
        public int Count;
    }

    public class SerializationHelperTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own randomly named
        /// temp folder, created here and deleted with its contents in Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public SerializationHelperTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Sample does not override Equals, so the fields are compared one by one; IsType also
        /// fails when the loaded object has any other type, even a subclass.
        /// </summary>
        private static void AssertSame(Sample expected, object loaded)
        {
            Sample actual = Assert.IsType<Sample>(loaded);
            Assert.Equal(expected.Name, actual.Name);
            Assert.Equal(expected.Count, actual.Count);
        }

        [Fact]
        public void EachFormatLoadsBackWhatWasSaved()
        {
            Sample sample = new Sample { Name = "proof", Count = 42 };
            string binary = Path.Combine(folder, "sample.bin");
            string soap = Path.Combine(folder, "sample.soap");
            string xml = Path.Combine(folder, "sample.xml");

            SerializationHelper.SaveBinary(binary, sample);
            SerializationHelper.SaveSoap(soap, sample);
            SerializationHelper.SaveXml(sample, xml);

            AssertSame(sample, SerializationHelper.LoadBinary(binary));
            AssertSame(sample, SerializationHelper.LoadSoap(soap));
            AssertSame(sample, SerializationHelper.LoadXml(typeof(Sample), xml));
        }

        [Fact]
        public void LoadingAMissingFileThrows()
        {
            // No file is ever written under this name.
            string missing = Path.Combine(folder, "missing");
            Assert.Throws<FileNotFoundException>(() => SerializationHelper.LoadBinary(missing));
            Assert.Throws<FileNotFoundException>(() => SerializationHelper.LoadSoap(missing));
            Assert.Throws<FileNotFoundException>(() => SerializationHelper.LoadXml(typeof(Sample), missing));
        }
    }
}
