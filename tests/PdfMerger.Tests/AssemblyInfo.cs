using Xunit;

// WinForms wants one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
