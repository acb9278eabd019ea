using System;
using System.Linq;
using Xunit;

namespace Intel.PVT.Common.Tests
{
    public class ProcessorModelTests
    {
        [Fact]
        public void ThisMachine()
        {
            var model = new ProcessorModel();
            Assert.Equal(Environment.ProcessorCount, model.GetThreads().Count);
        }
    }
}
