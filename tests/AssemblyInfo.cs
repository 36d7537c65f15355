// The game keeps static state (tables, singletons, EventMgr, Engine), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
