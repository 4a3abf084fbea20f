// Replacement for ParadoxNotion's design attributes (Name, Category, Description) and the namespaces AOTDummy imports.
using System;

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NameAttribute : Attribute
    {
        public readonly string name;
        public readonly int priority;

        public NameAttribute(string name, int priority = 0)
        {
            this.name = name;
            this.priority = priority;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CategoryAttribute : Attribute
    {
        public readonly string category;

        public CategoryAttribute(string category)
        {
            this.category = category;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DescriptionAttribute : Attribute
    {
        public readonly string description;

        public DescriptionAttribute(string description)
        {
            this.description = description;
        }
    }
}

namespace ParadoxNotion.Serialization
{
    // Only makes the namespace exist (AOTDummy imports it).
    internal static class NamespaceAnchor
    {
    }
}

namespace ParadoxNotion.Services
{
    // Only makes the namespace exist (AOTDummy imports it).
    internal static class NamespaceAnchor
    {
    }
}
