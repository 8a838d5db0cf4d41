// Part of the plain stand-in for the running Visual Studio (see README): hands out the stand-in's
// plain classes as the real EnvDTE, VSLangProj and VSHelp80 interfaces through one forwarding proxy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace VisualStudio.StandIn
{
	/// <summary>
	/// Names the environment interfaces a stand-in class may be cast to.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class StandsForAttribute : Attribute
	{
		public StandsForAttribute(params Type[] types)
		{
			Types = types;
		}

		public Type[] Types { get; private set; }
	}

	/// <summary>
	/// Hands out stand-in objects as environment interfaces. Each call on the interface goes to the
	/// member of the same name on the stand-in; stand-in objects returned by it are handed out in
	/// turn, and proxies passed into it are turned back into their stand-in objects.
	/// </summary>
	public static class StandIn
	{
		private static readonly ConditionalWeakTable<object, object> proxies = new ConditionalWeakTable<object, object>();

		public static T As<T>(object target) where T : class
		{
			return (T)Wrap(target);
		}

		public static object Wrap(object target)
		{
			if (target == null || !IsStandIn(target.GetType()))
				return target;
			lock (proxies)
			{
				object proxy;
				if (!proxies.TryGetValue(target, out proxy))
				{
					proxy = new ForwardingProxy(target).GetTransparentProxy();
					proxies.Add(target, proxy);
				}
				return proxy;
			}
		}

		/// <summary>
		/// The stand-in object behind a proxy, or the object itself.
		/// </summary>
		public static object Unwrap(object value)
		{
			if (value != null && RemotingServices.IsTransparentProxy(value))
			{
				ForwardingProxy proxy = RemotingServices.GetRealProxy(value) as ForwardingProxy;
				if (proxy != null)
					return proxy.Target;
			}
			return value;
		}

		internal static bool IsStandIn(Type type)
		{
			return type.GetCustomAttributes(typeof(StandsForAttribute), true).Length > 0;
		}

		internal static IEnumerable<Type> StandsFor(Type type)
		{
			foreach (StandsForAttribute attribute in type.GetCustomAttributes(typeof(StandsForAttribute), true))
				foreach (Type standsFor in attribute.Types)
					yield return standsFor;
		}

		private class WrappingEnumerator : IEnumerator
		{
			private readonly IEnumerator inner;

			public WrappingEnumerator(IEnumerator inner)
			{
				this.inner = inner;
			}

			public object Current
			{
				get { return Wrap(inner.Current); }
			}

			public bool MoveNext()
			{
				return inner.MoveNext();
			}

			public void Reset()
			{
				inner.Reset();
			}
		}

		private class ForwardingProxy : RealProxy, IRemotingTypeInfo
		{
			public readonly object Target;

			public ForwardingProxy(object target) : base(FirstInterface(target.GetType()))
			{
				Target = target;
			}

			private static Type FirstInterface(Type type)
			{
				foreach (Type standsFor in StandsFor(type))
					return standsFor;
				return typeof(IEnumerable);
			}

			public string TypeName
			{
				get { return Target.GetType().FullName; }
				set { }
			}

			public bool CanCastTo(Type fromType, object o)
			{
				if (fromType.IsInstanceOfType(Target))
					return true;
				foreach (Type standsFor in StandsFor(Target.GetType()))
					if (fromType.IsAssignableFrom(standsFor))
						return true;
				return false;
			}

			public override IMessage Invoke(IMessage msg)
			{
				IMethodCallMessage call = (IMethodCallMessage)msg;
				object[] args = call.Args;
				try
				{
					object result = Forward(call, args);
					for (int i = 0; i < args.Length; i++)
						args[i] = Wrap(args[i]);
					return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
				}
				catch (TargetInvocationException e)
				{
					return new ReturnMessage(e.InnerException, call);
				}
				catch (Exception e)
				{
					return new ReturnMessage(e, call);
				}
			}

			private object Forward(IMethodCallMessage call, object[] args)
			{
				string name = call.MethodName;
				Type type = Target.GetType();
				if (name == "GetType" && args.Length == 0)
					return type;
				if (name == "GetEnumerator" && args.Length == 0 && Target is IEnumerable)
					return new WrappingEnumerator(((IEnumerable)Target).GetEnumerator());
				if (name.StartsWith("get_") || name.StartsWith("set_"))
				{
					PropertyInfo property = type.GetProperty(name.Substring(4), BindingFlags.Public | BindingFlags.Instance);
					if (property != null && property.GetIndexParameters().Length == args.Length - (name[0] == 's' ? 1 : 0))
					{
						if (name[0] == 'g')
							return Wrap(property.GetValue(Target, Unwrapped(args, property.GetIndexParameters())));
						object[] index = new object[args.Length - 1];
						Array.Copy(args, index, index.Length);
						property.SetValue(Target, Unwrap(args[args.Length - 1]), Unwrapped(index, property.GetIndexParameters()));
						return null;
					}
				}
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
				{
					if (method.Name != name || method.GetParameters().Length != args.Length)
						continue;
					object[] targetArgs = Unwrapped(args, method.GetParameters());
					object result = method.Invoke(Target, targetArgs);
					Array.Copy(targetArgs, args, args.Length);
					return Wrap(result);
				}
				throw new NotImplementedException(type.Name + " stand-in has no " + name);
			}

			private static object[] Unwrapped(object[] args, ParameterInfo[] parameters)
			{
				object[] result = new object[args.Length];
				for (int i = 0; i < args.Length; i++)
				{
					object plain = Unwrap(args[i]);
					Type parameterType = parameters[i].ParameterType;
					if (parameterType.IsByRef)
						parameterType = parameterType.GetElementType();
					result[i] = plain != null && parameterType.IsInstanceOfType(plain) ? plain : args[i];
				}
				return result;
			}
		}
	}
}
