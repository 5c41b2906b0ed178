using System.Collections.Generic;
using System.Linq;
using System.Text;
using DispManager.Communication;
using Xunit;

namespace FontManager.Tests
{
    public class MultiEotResponseComJobTests
    {
        [Theory]
        // One read: "#B;" comes first in the response, but "#A;" is listed first; the false '#'
        // hits before it are passed over.
        [InlineData(new[] { "#x#B;#A;zz" }, "#x#B;#A;")]
        // Split over two reads: the EOT is only complete after the second.
        [InlineData(new[] { "data#A", ";tail" }, "data#A;")]
        public void FirstListedEotThatMatchesWinsAndEndsTheResponse(string[] reads, string response)
        {
            MultiEotResponseComJob job = new MultiEotResponseComJob(new byte[] { 0x51 })
            {
                ResponseMultiEot = new List<byte[]> { Encoding.ASCII.GetBytes("#A;"), Encoding.ASCII.GetBytes("#B;") }
            };

            // As ComJobDispatcher.RunJob: clear, then check after every read.
            job.ClearResponse();
            foreach (string read in reads)
            {
                Assert.False(job.CheckResponseComplete());
                job.AddToResponse(Encoding.ASCII.GetBytes(read));
            }

            Assert.True(job.CheckResponseComplete());
            Assert.Equal(response, Encoding.ASCII.GetString(job.Response));
            Assert.Equal("#A;", Encoding.ASCII.GetString(job.DetectedEot));
        }
    }
}
