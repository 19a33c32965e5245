// Stand-in for the namespaces sw.json and CardboardMapping, which scripts import but use nothing
// from: each holds only a placeholder so that the using directives compile.
namespace sw.json
{
    internal static class Placeholder
    {
    }
}

namespace CardboardMapping
{
    internal static class Placeholder
    {
    }
}
