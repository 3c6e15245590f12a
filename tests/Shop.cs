using System;
using System.IO;
using System.Linq;
using Xunit;

// The host stand-ins are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BuyerHighlight.Tests
{
    // Drives the mod through the example host, as the game does, and reads what the host printed.
    internal sealed class Shop : IDisposable
    {
        private readonly StringWriter output = new StringWriter();
        private readonly ShopHost host;

        public Shop(params string[] lines)
        {
            host = new ShopHost(output);
            Do(lines);
        }

        // Runs scenario lines and returns what they printed.
        public string Do(params string[] lines)
        {
            output.GetStringBuilder().Clear();
            host.Run(lines);
            return output.ToString();
        }

        // Stops the mod, so that no controller outlives the test.
        public void Dispose() => host.Run(new[] { "stop" });

        // The items whose highlight a frame printed, in order.
        public static string[] Highlighted(string frame)
        {
            return frame.Split('\n').Where(line => line.Contains(" offset ")).Select(line => line.Split(' ')[0]).ToArray();
        }
    }
}
