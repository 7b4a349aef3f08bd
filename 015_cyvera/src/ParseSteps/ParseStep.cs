/*
 * Four parsing steps, zero to three, ending with reference lookup.
 */
namespace ParseSteps
{
    internal enum ParseStep
    {
        OnProgress,
        Parse,
        ReadPages,
        FindReference
    }
}
