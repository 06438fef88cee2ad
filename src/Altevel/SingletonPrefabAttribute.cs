/*
 * Class-only attribute carrying a single name string that is set when the attribute is
 * constructed.
 */
using System;

namespace Altevel
{
	[AttributeUsage(AttributeTargets.Class)]
	public class SingletonPrefabAttribute : Attribute
	{
		public readonly string Name;
		 
		public SingletonPrefabAttribute(string name)
		{
			Name = name;
		}
	}
}
