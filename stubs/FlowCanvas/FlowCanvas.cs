// Replacement for FlowCanvas's graph core: flows with named parameters, flow and value ports, FlowNode and its port builders.
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;

namespace FlowCanvas
{
    public delegate void FlowHandler(Flow f);
    public delegate T ValueHandler<T>();

    public struct Flow
    {
        Dictionary<string, object> parameters;

        public T ReadParameter<T>(string name)
        {
            object value;
            return parameters != null && parameters.TryGetValue(name, out value) ? (T)value : default(T);
        }

        public void WriteParameter<T>(string name, T value)
        {
            if (parameters == null)
            {
                parameters = new Dictionary<string, object>();
            }
            parameters[name] = value;
        }
    }

    public abstract class Port
    {
    }

    public class FlowInput : Port
    {
        readonly FlowHandler handler;

        internal FlowInput(FlowHandler handler)
        {
            this.handler = handler;
        }

        public void Call(Flow f)
        {
            handler(f);
        }
    }

    public class FlowOutput : Port
    {
        readonly List<FlowInput> targets = new List<FlowInput>();

        public void BindTo(FlowInput target)
        {
            targets.Add(target);
        }

        public void Call(Flow f)
        {
            foreach (var target in targets.ToArray())
            {
                target.Call(f);
            }
        }
    }

    public abstract class ValueOutput : Port
    {
        internal abstract Type type { get; }
        internal abstract object GetObjectValue();

        /// <summary>
        /// The node, name and ID arguments are ignored in this stub: the port keeps only its
        /// getter, whereas FlowCanvas ports record their parent node, name and ID.
        /// </summary>
        public static ValueOutput<T> CreateInstance<T>(FlowNode node, string name, string ID, ValueHandler<T> getter)
        {
            return new ValueOutput<T>(getter);
        }
    }

    public class ValueOutput<T> : ValueOutput
    {
        internal readonly ValueHandler<T> getter;

        internal ValueOutput(ValueHandler<T> getter)
        {
            this.getter = getter;
        }

        internal override Type type => typeof(T);
        internal override object GetObjectValue() => getter();
    }

    public abstract class ValueInput : Port
    {
        public abstract void BindTo(ValueOutput source);

        /// <summary>
        /// As with outputs, node, name and ID are dropped here, and the new input starts with no
        /// getter and a default serialized value.
        /// </summary>
        public static ValueInput<T> CreateInstance<T>(FlowNode node, string name, string ID)
        {
            return new ValueInput<T>();
        }
    }

    public class ValueInput<T> : ValueInput
    {
        T serializedValue;
        ValueHandler<T> getter;

        internal ValueInput()
        {
        }

        public T value => getter != null ? getter() : serializedValue;

        public ValueInput<T> SetDefaultAndSerializedValue(T value)
        {
            serializedValue = value;
            return this;
        }

        public override void BindTo(ValueOutput source)
        {
            var typed = source as ValueOutput<T>;
            getter = typed != null ? typed.getter : TypeConverter.GetConverterFuncFromTo<T>(source.type, typeof(T), source.GetObjectValue);
            if (getter == null)
            {
                throw new InvalidCastException("Cannot bind a " + source.type + " output to a " + typeof(T) + " input");
            }
        }
    }

    public static class TypeConverter
    {
        /// <summary>
        /// Only three cases convert in this stub: the target is assignable from the source, the
        /// target is string, or both types implement IConvertible. Any other pair gives null, which
        /// makes ValueInput&lt;T&gt;.BindTo throw, while FlowCanvas's converter handles more pairs.
        /// </summary>
        public static ValueHandler<T> GetConverterFuncFromTo<T>(Type sourceType, Type targetType, ValueHandler<object> func)
        {
            bool convertible = typeof(IConvertible).IsAssignableFrom(sourceType) && typeof(IConvertible).IsAssignableFrom(targetType);
            if (targetType.IsAssignableFrom(sourceType) || targetType == typeof(string) || convertible)
            {
                return () => QuickConvert<T>(func());
            }
            return null;
        }

        public static T QuickConvert<T>(object value)
        {
            if (value is T)
            {
                return (T)value;
            }
            if (value == null)
            {
                return default(T);
            }
            if (typeof(T) == typeof(string))
            {
                return (T)(object)value.ToString();
            }
            if (typeof(T).IsEnum)
            {
                return (T)Enum.ToObject(typeof(T), value);
            }
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }

    public class Wild
    {
    }

    public abstract class FlowNode : Node
    {
        [AttributeUsage(AttributeTargets.Class)]
        public class ContextDefinedOutputsAttribute : Attribute
        {
            public readonly Type[] types;

            public ContextDefinedOutputsAttribute(params Type[] types)
            {
                this.types = types;
            }
        }

        readonly Dictionary<string, Port> inputPorts = new Dictionary<string, Port>();
        readonly Dictionary<string, Port> outputPorts = new Dictionary<string, Port>();

        protected abstract void RegisterPorts();

        public void BuildPorts()
        {
            inputPorts.Clear();
            outputPorts.Clear();
            RegisterPorts();
        }

        public Port GetInputPort(string ID)
        {
            Port port;
            return inputPorts.TryGetValue(ID, out port) ? port : null;
        }

        public Port GetOutputPort(string ID)
        {
            Port port;
            return outputPorts.TryGetValue(ID, out port) ? port : null;
        }

        static P Add<P>(Dictionary<string, Port> ports, string name, string ID, P port) where P : Port
        {
            ports[string.IsNullOrEmpty(ID) ? name : ID] = port;
            return port;
        }

        public FlowInput AddFlowInput(string name, FlowHandler pointer, string ID = "")
        {
            return Add(inputPorts, name, ID, new FlowInput(pointer));
        }

        public FlowOutput AddFlowOutput(string name, string ID = "")
        {
            return Add(outputPorts, name, ID, new FlowOutput());
        }

        public ValueInput<T> AddValueInput<T>(string name, string ID = "")
        {
            return Add(inputPorts, name, ID, ValueInput.CreateInstance<T>(this, name, ID));
        }

        public ValueOutput<T> AddValueOutput<T>(string name, ValueHandler<T> getter, string ID = "")
        {
            return Add(outputPorts, name, ID, ValueOutput.CreateInstance(this, name, ID, getter));
        }

        public ValueOutput<T> AddValueOutput<T>(string name, string ID, ValueHandler<T> getter)
        {
            return AddValueOutput(name, getter, ID);
        }
    }
}

namespace FlowCanvas.Nodes
{
    public abstract class FlowControlNode : FlowNode
    {
    }

    public class ReflectedDelegateEvent
    {
        readonly Action<object[]> callback;

        public ReflectedDelegateEvent(Action<object[]> callback)
        {
            this.callback = callback;
        }

        public void Callback1<T0>(T0 arg0)
        {
            callback(new object[] { arg0 });
        }
    }
}
