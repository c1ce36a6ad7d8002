/*
 * Implements IPlatformCore; the class adds no members of its own.
 */
using VelsaRo.Core;

namespace VelsaRo.Implementations
{
    public class PlatformCoreImpl : IPlatformCore
    {
    }
}
