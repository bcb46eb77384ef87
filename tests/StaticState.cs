using Xunit;

namespace BTT.Tests
{
    /// <summary>
    /// BTT_word and BTT_IO keep static state (queues, feedback, cancel): tests that touch it run
    /// one at a time.
    /// </summary>
    [CollectionDefinition("Static state", DisableParallelization = true)]
    public class StaticState { }
}
