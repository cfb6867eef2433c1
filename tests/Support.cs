using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Host
    {
        /// <summary>Runs a job through the host and returns what it printed.</summary>
        public static string Run(params string[] args)
        {
            StringWriter output = new StringWriter();
            int code = global::Host.Program.Run(args, output);
            Assert.True(code == 0, output.ToString());
            return output.ToString();
        }
    }
}
