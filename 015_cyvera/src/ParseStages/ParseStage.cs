/*
 * Numbers three parsing phases from zero: progress, parse and reading pages.
 */
namespace ParseStages
{
    internal enum ParseStage
    {
        OnProgress = 0,
        Parse = 1,
        ReadPages = 2
    }
}
