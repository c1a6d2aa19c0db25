using Xunit;

// The host stand-ins keep process-wide state (log, clipboard, dialog replies, symbol dictionary), so
// the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
