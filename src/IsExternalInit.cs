namespace System.Runtime.CompilerServices
{
    // Lets records and init-only setters compile on net48.
    internal static class IsExternalInit { }
}
