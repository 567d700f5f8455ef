using Xunit;

// The servers under test listen on fixed ports and answer within the short timeouts of their
// callers: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
