using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

// The game keeps its singletons and events in statics, as a Unity game does for one run of the player. Each
// scenario therefore runs in a load context of its own, with fresh copies of the game, the stand-in and the host.
public static class Isolated
{
    public static void Run(Type type, string scenario)
    {
        string path = typeof(Isolated).Assembly.Location;
        var context = new Context(path);
        try
        {
            Type copy = context.LoadFromAssemblyPath(path).GetType(type.FullName);
            copy.GetMethod(scenario, BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }

    class Context : AssemblyLoadContext
    {
        readonly AssemblyDependencyResolver resolver;

        public Context(string path) : base(isCollectible: true) { resolver = new AssemblyDependencyResolver(path); }

        protected override Assembly Load(AssemblyName name)
        {
            // The test framework is shared, so assertions fail the test as usual.
            if (name.Name.StartsWith("xunit")) return null;
            string file = resolver.ResolveAssemblyToPath(name);
            return file == null ? null : LoadFromAssemblyPath(file);
        }
    }
}
