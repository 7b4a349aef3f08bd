// WinForms under Mono's test host crashes when two test classes drive forms at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
