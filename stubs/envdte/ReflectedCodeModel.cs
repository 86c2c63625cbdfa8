/*
 * Stand-in for Visual Studio's code model (EnvDTE), which a forms designer hosted outside Visual
 * Studio does not have. It answers "the current project" from a compiled assembly by reflection:
 * one project item per top-level type, as one file per type, whose file code model holds the
 * type's namespace with the type in it (or the type alone where it has no namespace), each type
 * with its kind, access, full name and direct base class. EnvDTE's types are COM interfaces with
 * many members; a RealProxy serves only the ones that the library's designers call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using EnvDTE;

namespace EnvDteStandIn
{
	/// <summary>
	/// The code model of a compiled assembly, as Visual Studio answers it for a project.
	/// </summary>
	public static class ReflectedCodeModel
	{
		/// <summary>
		/// The project item of the first top-level type of the assembly, whose containing project
		/// holds an item for each top-level type.
		/// </summary>
		public static ProjectItem CurrentProjectItem(Assembly assembly)
		{
			List<object> items = new List<object>();
			object project = null;
			object projectItems = Proxy(new Type[] { typeof(ProjectItems) }, items, "ContainingProject", (Func<object>)(() => project));
			project = Proxy(new Type[] { typeof(Project) }, null, "ProjectItems", (Func<object>)(() => projectItems), "FullName", (Func<object>)(() => assembly.Location));
			foreach (Type type in assembly.GetTypes())
			{
				if (!type.IsNested)
				{
					object element = TypeElement(type);
					object fileElements = type.Namespace == null ? Elements(element) : Elements(Proxy(new Type[] { typeof(CodeElement), typeof(CodeNamespace) }, null,
						"Kind", (Func<object>)(() => vsCMElement.vsCMElementNamespace),
						"FullName", (Func<object>)(() => type.Namespace),
						"Members", (Func<object>)(() => Elements(element))));
					object codeModel = Proxy(new Type[] { typeof(FileCodeModel) }, null, "CodeElements", (Func<object>)(() => fileElements));
					items.Add(Proxy(new Type[] { typeof(ProjectItem) }, null,
						"ContainingProject", (Func<object>)(() => project),
						"FileCodeModel", (Func<object>)(() => codeModel)));
				}
			}
			return (ProjectItem)items[0];
		}

		private static object TypeElement(Type type)
		{
			vsCMElement kind = type.IsInterface ? vsCMElement.vsCMElementInterface
				: type.IsEnum ? vsCMElement.vsCMElementEnum
				: type.IsValueType ? vsCMElement.vsCMElementStruct
				: typeof(Delegate).IsAssignableFrom(type) ? vsCMElement.vsCMElementDelegate
				: vsCMElement.vsCMElementClass;
			Type[] interfaces = kind == vsCMElement.vsCMElementClass ? new Type[] { typeof(CodeElement), typeof(CodeClass) } : new Type[] { typeof(CodeElement) };
			return Proxy(interfaces, null,
				"Kind", (Func<object>)(() => kind),
				"FullName", (Func<object>)(() => type.FullName),
				"Access", (Func<object>)(() => type.IsPublic ? vsCMAccess.vsCMAccessPublic : vsCMAccess.vsCMAccessProject),
				"Bases", (Func<object>)(() => type.BaseType == null ? Elements() : Elements(TypeElement(type.BaseType))));
		}

		private static object Elements(params object[] elements)
		{
			return Proxy(new Type[] { typeof(CodeElements) }, elements);
		}

		private static object Proxy(Type[] interfaces, IEnumerable items, params object[] properties)
		{
			Dictionary<string, Func<object>> getters = new Dictionary<string, Func<object>>();
			for (int i = 0; i < properties.Length; i += 2)
			{
				getters.Add((string)properties[i], (Func<object>)properties[i + 1]);
			}
			return new ComObject(interfaces, items, getters).GetTransparentProxy();
		}

		/// <summary>
		/// One object of the code model: the interfaces it can be cast to, the items it enumerates
		/// and the properties it answers.
		/// </summary>
		private sealed class ComObject : RealProxy, IRemotingTypeInfo
		{
			private readonly Type[] interfaces;
			private readonly IEnumerable items;
			private readonly Dictionary<string, Func<object>> properties;

			public ComObject(Type[] interfaces, IEnumerable items, Dictionary<string, Func<object>> properties) : base(interfaces[0])
			{
				this.interfaces = interfaces;
				this.items = items;
				this.properties = properties;
			}

			public string TypeName
			{
				get { return this.interfaces[0].FullName; }
				set { }
			}

			public bool CanCastTo(Type fromType, object o)
			{
				return Array.Exists(this.interfaces, delegate(Type type) { return fromType.IsAssignableFrom(type); });
			}

			public override IMessage Invoke(IMessage message)
			{
				IMethodCallMessage call = (IMethodCallMessage)message;
				Func<object> getter;
				if (call.MethodName == "GetEnumerator" && this.items != null)
				{
					return new ReturnMessage(this.items.GetEnumerator(), null, 0, call.LogicalCallContext, call);
				}
				if (call.MethodName.StartsWith("get_") && this.properties.TryGetValue(call.MethodName.Substring(4), out getter))
				{
					return new ReturnMessage(getter(), null, 0, call.LogicalCallContext, call);
				}
				return new ReturnMessage(new NotImplementedException(call.MethodBase.DeclaringType.Name + "." + call.MethodName + " is not part of the stand-in."), call);
			}
		}
	}
}
