// Replacement for NodeCanvas's framework: the Node base (name, graphAgent) and blackboards of named variables.
using System.Collections.Generic;
using System.Reflection;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public abstract class Node
    {
        public Component graphAgent;

        public virtual string name
        {
            get
            {
                var attribute = GetType().GetCustomAttribute<NameAttribute>();
                return attribute != null ? attribute.name : GetType().Name;
            }
        }
    }

    public class Variable
    {
        public object value;
    }

    public interface IBlackboard
    {
        Dictionary<string, Variable> variables { get; }
    }

    public static class IBlackboardExtensions
    {
        public static T GetVariableValue<T>(this IBlackboard blackboard, string name)
        {
            Variable variable;
            return blackboard.variables.TryGetValue(name, out variable) && variable.value is T ? (T)variable.value : default(T);
        }
    }

    public class Blackboard : MonoBehaviour, IBlackboard
    {
        public Dictionary<string, Variable> variables { get; } = new Dictionary<string, Variable>();
    }
}
