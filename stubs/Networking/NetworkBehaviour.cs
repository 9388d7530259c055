// Stand-in for Unity's UNet (UnityEngine.Networking): networked scripts. [Command] and [ClientRpc] methods
// are plain calls; a [SyncVar(hook = "X")] field's change is noticed after Update and Invoke, and X is
// called with the new value while the field still holds the old one, as on a UNet client.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Headless;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        class Hooked { public FieldInfo Field; public MethodInfo Hook; }

        static readonly Dictionary<Type, Hooked[]> HookedByType = new Dictionary<Type, Hooked[]>();
        static Dictionary<NetworkBehaviour, object[]> snapshots = new Dictionary<NetworkBehaviour, object[]>();

        public bool isServer => NetworkServer.active;
        public bool isClient => NetworkClient.active;
        /// <summary>The object is a player added for the local client's connection.</summary>
        public bool isLocalPlayer => NetworkClient.current != null && NetworkClient.current.connection.players.Contains(gameObject);

        /// <summary>Called once, before Start, when a client is active.</summary>
        public virtual void OnStartClient() { }

        internal override void BeforeStart()
        {
            if (NetworkClient.active) OnStartClient();
        }

        /// <summary>Compares each live behaviour's hooked SyncVars with their last snapshot; first sight only snapshots.</summary>
        internal static void PollSyncVars()
        {
            var next = new Dictionary<NetworkBehaviour, object[]>();
            foreach (var b in Engine.Live(true).SelectMany(g => g.GetComponents<NetworkBehaviour>()).ToList())
            {
                var hooks = HooksOf(b.GetType());
                if (hooks.Length == 0) continue;
                if (!snapshots.TryGetValue(b, out var values))
                    values = hooks.Select(h => h.Field.GetValue(b)).ToArray();
                else
                    for (int i = 0; i < hooks.Length; i++)
                    {
                        var now = hooks[i].Field.GetValue(b);
                        if (Equals(now, values[i])) continue;
                        hooks[i].Field.SetValue(b, values[i]);
                        try { hooks[i].Hook.Invoke(b, new[] { now }); }
                        catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                        values[i] = hooks[i].Field.GetValue(b);
                    }
                next[b] = values;
            }
            snapshots = next;
        }

        internal static void ClearSnapshots() => snapshots.Clear();

        static Hooked[] HooksOf(Type type)
        {
            if (HookedByType.TryGetValue(type, out var found)) return found;
            const BindingFlags all = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var list = new List<Hooked>();
            for (var t = type; t != typeof(NetworkBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(all))
                {
                    var hook = f.GetCustomAttribute<SyncVarAttribute>()?.hook;
                    if (string.IsNullOrEmpty(hook)) continue;
                    MethodInfo m = null;
                    for (var c = type; m == null && c != typeof(NetworkBehaviour); c = c.BaseType)
                        m = c.GetMethods(all).FirstOrDefault(x => x.Name == hook && x.GetParameters().Length == 1);
                    list.Add(new Hooked { Field = f, Hook = m ?? throw new MissingMethodException(type.Name, hook) });
                }
            return HookedByType[type] = list.ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SyncVarAttribute : Attribute
    {
        public string hook;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientRpcAttribute : Attribute { }

    /// <summary>Nothing to synchronise in one shared world.</summary>
    public class NetworkTransform : NetworkBehaviour { }
}
