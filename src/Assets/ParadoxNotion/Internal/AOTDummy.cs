/*
 * Each private method names one generic FlowCanvas method, closed over the same fixed list of
 * twenty types: bool, float, int, UnityEngine vector, geometry, color, physics and raycast
 * structs, the Space enum and LayerMask. Nothing in this class calls these methods, so their value
 * lies only in the compiled references, which make the built program contain one closed
 * instantiation per method and type pair. This matters where generic code cannot be generated at
 * run time. Every argument is the null field cast to the needed parameter type, so no real values
 * are built. A type added to one method's list should be added to every list, or that method stays
 * without its instantiation for the new type.
 */
using System;
using FlowCanvas;
using FlowCanvas.Nodes;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using ParadoxNotion.Serialization;
using ParadoxNotion.Services;
using UnityEngine;

namespace ParadoxNotion.Internal
{
    partial class AOTDummy
    {
        /// <summary>
        /// Single shared null source for every argument below. Casting it to string, Type, a
        /// delegate type or a class yields null without error. Unboxing it to a value type such as
        /// bool or Vector3 throws NullReferenceException, so the method bodies are only meant to
        /// compile, not to run.
        /// </summary>
        object o = null;

        void FlowCanvas_ValueHandler_Delegate()
        {
        }

        /// <summary>
        /// Covers the generic read of a named parameter on a Flow, one instantiation per type in
        /// the shared list.
        /// </summary>
        void FlowCanvas_Flow_ReadParameter_1()
        {
            // default(Flow) gives a receiver of the right static type without calling any
            // constructor; only the call sites below matter.
            Flow c = default(Flow);
            // Only the type argument varies from line to line; the name argument is always the
            // null string, which the cast allows without throwing.
            c.ReadParameter<bool>((string)o);
            c.ReadParameter<float>((string)o);
            c.ReadParameter<int>((string)o);
            c.ReadParameter<Vector2>((string)o);
            c.ReadParameter<Vector3>((string)o);
            c.ReadParameter<Vector4>((string)o);
            c.ReadParameter<Quaternion>((string)o);
            // Keyframe, Bounds, Color and Rect are UnityEngine structs, so each needs its own
            // value-type instantiation rather than sharing one.
            c.ReadParameter<Keyframe>((string)o);
            c.ReadParameter<Bounds>((string)o);
            c.ReadParameter<Color>((string)o);
            c.ReadParameter<Rect>((string)o);
            c.ReadParameter<ContactPoint>((string)o);
            c.ReadParameter<ContactPoint2D>((string)o);
            // Collision and Collision2D are reference types in UnityEngine, unlike the surrounding
            // structs, yet they stay in the list so every method keeps the same twenty entries.
            c.ReadParameter<Collision>((string)o);
            c.ReadParameter<Collision2D>((string)o);
            c.ReadParameter<RaycastHit>((string)o);
            c.ReadParameter<RaycastHit2D>((string)o);
            c.ReadParameter<Ray>((string)o);
            // Space is an enum, so it gets its own entry apart from the int instantiation above.
            c.ReadParameter<Space>((string)o);
            c.ReadParameter<LayerMask>((string)o);
        }

        /// <summary>
        /// Mirrors the read method with the generic write, pairing a null name with a value of each
        /// listed type.
        /// </summary>
        void FlowCanvas_Flow_WriteParameter_2()
        {
            // Same default receiver as in the read method, so reads and writes are instantiated
            // against the same Flow type.
            Flow c = default(Flow);
            // The value argument is unboxed from the null field; if this body ever ran it would
            // throw here, on the first value-type cast, before any later line.
            c.WriteParameter<bool>((string)o, (bool)o);
            c.WriteParameter<float>((string)o, (float)o);
            c.WriteParameter<int>((string)o, (int)o);
            c.WriteParameter<Vector2>((string)o, (Vector2)o);
            c.WriteParameter<Vector3>((string)o, (Vector3)o);
            c.WriteParameter<Vector4>((string)o, (Vector4)o);
            c.WriteParameter<Quaternion>((string)o, (Quaternion)o);
            c.WriteParameter<Keyframe>((string)o, (Keyframe)o);
            c.WriteParameter<Bounds>((string)o, (Bounds)o);
            c.WriteParameter<Color>((string)o, (Color)o);
            c.WriteParameter<Rect>((string)o, (Rect)o);
            c.WriteParameter<ContactPoint>((string)o, (ContactPoint)o);
            c.WriteParameter<ContactPoint2D>((string)o, (ContactPoint2D)o);
            // Casting null to the class Collision succeeds, unlike the unboxing casts on the
            // struct lines around it.
            c.WriteParameter<Collision>((string)o, (Collision)o);
            c.WriteParameter<Collision2D>((string)o, (Collision2D)o);
            c.WriteParameter<RaycastHit>((string)o, (RaycastHit)o);
            c.WriteParameter<RaycastHit2D>((string)o, (RaycastHit2D)o);
            c.WriteParameter<Ray>((string)o, (Ray)o);
            // Space is unboxed like the structs because enums are value types.
            c.WriteParameter<Space>((string)o, (Space)o);
            c.WriteParameter<LayerMask>((string)o, (LayerMask)o);
        }

        /// <summary>
        /// Instantiates the generic value-input registration on a node. The receiver is a null
        /// literal cast to FlowNode, which gives the call a static receiver type so the generic
        /// method binds at compile time. Both string arguments are null.
        /// </summary>
        void FlowCanvas_FlowNode_AddValueInput_1()
        {
            ((FlowNode)null).AddValueInput<bool>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<float>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<int>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<Vector2>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<Vector3>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<Vector4>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<Quaternion>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<Keyframe>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<Bounds>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<Color>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<Rect>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<ContactPoint>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<ContactPoint2D>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<Collision>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<Collision2D>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<RaycastHit>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<RaycastHit2D>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<Ray>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<Space>((string)o, (string)o);
            ((FlowNode)null).AddValueInput<LayerMask>((string)o, (string)o);
        }

        /// <summary>
        /// Covers the output overload whose arguments run name, second string, then a typed
        /// ValueHandler. It is a separate generic method from the one in the next method, so it
        /// needs its own twenty instantiations. The handler is cast to ValueHandler of the same
        /// type argument, so the delegate type is closed over each listed type too.
        /// </summary>
        void FlowCanvas_FlowNode_AddValueOutput_2()
        {
            ((FlowNode)null).AddValueOutput<bool>((string)o, (string)o, (ValueHandler<bool>)o);
            ((FlowNode)null).AddValueOutput<float>((string)o, (string)o, (ValueHandler<float>)o);
            ((FlowNode)null).AddValueOutput<int>((string)o, (string)o, (ValueHandler<int>)o);
            ((FlowNode)null).AddValueOutput<Vector2>((string)o, (string)o, (ValueHandler<Vector2>)o);
            ((FlowNode)null).AddValueOutput<Vector3>((string)o, (string)o, (ValueHandler<Vector3>)o);
            ((FlowNode)null).AddValueOutput<Vector4>((string)o, (string)o, (ValueHandler<Vector4>)o);
            ((FlowNode)null).AddValueOutput<Quaternion>((string)o, (string)o, (ValueHandler<Quaternion>)o);
            ((FlowNode)null).AddValueOutput<Keyframe>((string)o, (string)o, (ValueHandler<Keyframe>)o);
            ((FlowNode)null).AddValueOutput<Bounds>((string)o, (string)o, (ValueHandler<Bounds>)o);
            ((FlowNode)null).AddValueOutput<Color>((string)o, (string)o, (ValueHandler<Color>)o);
            ((FlowNode)null).AddValueOutput<Rect>((string)o, (string)o, (ValueHandler<Rect>)o);
            ((FlowNode)null).AddValueOutput<ContactPoint>((string)o, (string)o, (ValueHandler<ContactPoint>)o);
            ((FlowNode)null).AddValueOutput<ContactPoint2D>((string)o, (string)o, (ValueHandler<ContactPoint2D>)o);
            ((FlowNode)null).AddValueOutput<Collision>((string)o, (string)o, (ValueHandler<Collision>)o);
            ((FlowNode)null).AddValueOutput<Collision2D>((string)o, (string)o, (ValueHandler<Collision2D>)o);
            ((FlowNode)null).AddValueOutput<RaycastHit>((string)o, (string)o, (ValueHandler<RaycastHit>)o);
            ((FlowNode)null).AddValueOutput<RaycastHit2D>((string)o, (string)o, (ValueHandler<RaycastHit2D>)o);
            ((FlowNode)null).AddValueOutput<Ray>((string)o, (string)o, (ValueHandler<Ray>)o);
            ((FlowNode)null).AddValueOutput<Space>((string)o, (string)o, (ValueHandler<Space>)o);
            ((FlowNode)null).AddValueOutput<LayerMask>((string)o, (string)o, (ValueHandler<LayerMask>)o);
        }

        /// <summary>
        /// Covers the other value-output overload, which takes the handler second and the string
        /// last. Argument order alone tells the two overloads apart, so keep the casts in this
        /// order or the compiler binds the previous overload and this one loses its instantiations.
        /// </summary>
        void FlowCanvas_FlowNode_AddValueOutput_3()
        {
            ((FlowNode)null).AddValueOutput<bool>((string)o, (ValueHandler<bool>)o, (string)o);
            ((FlowNode)null).AddValueOutput<float>((string)o, (ValueHandler<float>)o, (string)o);
            ((FlowNode)null).AddValueOutput<int>((string)o, (ValueHandler<int>)o, (string)o);
            ((FlowNode)null).AddValueOutput<Vector2>((string)o, (ValueHandler<Vector2>)o, (string)o);
            ((FlowNode)null).AddValueOutput<Vector3>((string)o, (ValueHandler<Vector3>)o, (string)o);
            ((FlowNode)null).AddValueOutput<Vector4>((string)o, (ValueHandler<Vector4>)o, (string)o);
            ((FlowNode)null).AddValueOutput<Quaternion>((string)o, (ValueHandler<Quaternion>)o, (string)o);
            ((FlowNode)null).AddValueOutput<Keyframe>((string)o, (ValueHandler<Keyframe>)o, (string)o);
            ((FlowNode)null).AddValueOutput<Bounds>((string)o, (ValueHandler<Bounds>)o, (string)o);
            ((FlowNode)null).AddValueOutput<Color>((string)o, (ValueHandler<Color>)o, (string)o);
            ((FlowNode)null).AddValueOutput<Rect>((string)o, (ValueHandler<Rect>)o, (string)o);
            ((FlowNode)null).AddValueOutput<ContactPoint>((string)o, (ValueHandler<ContactPoint>)o, (string)o);
            ((FlowNode)null).AddValueOutput<ContactPoint2D>((string)o, (ValueHandler<ContactPoint2D>)o, (string)o);
            ((FlowNode)null).AddValueOutput<Collision>((string)o, (ValueHandler<Collision>)o, (string)o);
            ((FlowNode)null).AddValueOutput<Collision2D>((string)o, (ValueHandler<Collision2D>)o, (string)o);
            ((FlowNode)null).AddValueOutput<RaycastHit>((string)o, (ValueHandler<RaycastHit>)o, (string)o);
            ((FlowNode)null).AddValueOutput<RaycastHit2D>((string)o, (ValueHandler<RaycastHit2D>)o, (string)o);
            ((FlowNode)null).AddValueOutput<Ray>((string)o, (ValueHandler<Ray>)o, (string)o);
            ((FlowNode)null).AddValueOutput<Space>((string)o, (ValueHandler<Space>)o, (string)o);
            ((FlowNode)null).AddValueOutput<LayerMask>((string)o, (ValueHandler<LayerMask>)o, (string)o);
        }

        /// <summary>
        /// Instantiates the static converter lookup once per listed type. The two Type arguments
        /// and the ValueHandler of object stay the same on every line; only the generic argument
        /// changes the instantiation.
        /// </summary>
        void FlowCanvas_TypeConverter_GetConverterFuncFromTo_1()
        {
            // The handler cast is to ValueHandler of object rather than of the type argument,
            // matching the parameter this overload takes, so no extra delegate instantiation per
            // type comes from these lines.
            TypeConverter.GetConverterFuncFromTo<bool>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<float>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<int>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<Vector2>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<Vector3>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<Vector4>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<Quaternion>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<Keyframe>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<Bounds>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<Color>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<Rect>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<ContactPoint>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<ContactPoint2D>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<Collision>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<Collision2D>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<RaycastHit>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<RaycastHit2D>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<Ray>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<Space>((Type)o, (Type)o, (ValueHandler<object>)o);
            TypeConverter.GetConverterFuncFromTo<LayerMask>((Type)o, (Type)o, (ValueHandler<object>)o);
        }

        /// <summary>
        /// Instantiates the static generic conversion of a plain object to each listed type.
        /// </summary>
        void FlowCanvas_TypeConverter_QuickConvert_2()
        {
            // The null field is passed as object directly with no cast, since the parameter
            // already takes object; the type argument alone picks the instantiation.
            TypeConverter.QuickConvert<bool>(o);
            TypeConverter.QuickConvert<float>(o);
            TypeConverter.QuickConvert<int>(o);
            TypeConverter.QuickConvert<Vector2>(o);
            TypeConverter.QuickConvert<Vector3>(o);
            TypeConverter.QuickConvert<Vector4>(o);
            TypeConverter.QuickConvert<Quaternion>(o);
            TypeConverter.QuickConvert<Keyframe>(o);
            TypeConverter.QuickConvert<Bounds>(o);
            TypeConverter.QuickConvert<Color>(o);
            TypeConverter.QuickConvert<Rect>(o);
            TypeConverter.QuickConvert<ContactPoint>(o);
            TypeConverter.QuickConvert<ContactPoint2D>(o);
            TypeConverter.QuickConvert<Collision>(o);
            TypeConverter.QuickConvert<Collision2D>(o);
            TypeConverter.QuickConvert<RaycastHit>(o);
            TypeConverter.QuickConvert<RaycastHit2D>(o);
            TypeConverter.QuickConvert<Ray>(o);
            TypeConverter.QuickConvert<Space>(o);
            TypeConverter.QuickConvert<LayerMask>(o);
        }

        /// <summary>
        /// Instantiates the static factory for value inputs, once per listed type. The owning node
        /// comes from casting the null field to FlowNode rather than from a null literal; both give
        /// null with the FlowNode static type.
        /// </summary>
        void FlowCanvas_ValueInput_CreateInstance_1()
        {
            // The two string arguments are null; only the generic argument affects what gets
            // compiled.
            ValueInput.CreateInstance<bool>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<float>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<int>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<Vector2>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<Vector3>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<Vector4>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<Quaternion>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<Keyframe>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<Bounds>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<Color>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<Rect>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<ContactPoint>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<ContactPoint2D>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<Collision>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<Collision2D>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<RaycastHit>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<RaycastHit2D>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<Ray>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<Space>((FlowNode)o, (string)o, (string)o);
            ValueInput.CreateInstance<LayerMask>((FlowNode)o, (string)o, (string)o);
        }

        /// <summary>
        /// Instantiates the static factory for value outputs, which also takes a typed
        /// ValueHandler, so both the factory and ValueHandler are closed over each listed type.
        /// </summary>
        void FlowCanvas_ValueOutput_CreateInstance_1()
        {
            // Argument order is node, two strings, then handler; the handler's type argument must
            // match the factory's type argument for the call to compile.
            ValueOutput.CreateInstance<bool>((FlowNode)o, (string)o, (string)o, (ValueHandler<bool>)o);
            ValueOutput.CreateInstance<float>((FlowNode)o, (string)o, (string)o, (ValueHandler<float>)o);
            ValueOutput.CreateInstance<int>((FlowNode)o, (string)o, (string)o, (ValueHandler<int>)o);
            ValueOutput.CreateInstance<Vector2>((FlowNode)o, (string)o, (string)o, (ValueHandler<Vector2>)o);
            ValueOutput.CreateInstance<Vector3>((FlowNode)o, (string)o, (string)o, (ValueHandler<Vector3>)o);
            ValueOutput.CreateInstance<Vector4>((FlowNode)o, (string)o, (string)o, (ValueHandler<Vector4>)o);
            ValueOutput.CreateInstance<Quaternion>((FlowNode)o, (string)o, (string)o, (ValueHandler<Quaternion>)o);
            ValueOutput.CreateInstance<Keyframe>((FlowNode)o, (string)o, (string)o, (ValueHandler<Keyframe>)o);
            ValueOutput.CreateInstance<Bounds>((FlowNode)o, (string)o, (string)o, (ValueHandler<Bounds>)o);
            ValueOutput.CreateInstance<Color>((FlowNode)o, (string)o, (string)o, (ValueHandler<Color>)o);
            ValueOutput.CreateInstance<Rect>((FlowNode)o, (string)o, (string)o, (ValueHandler<Rect>)o);
            ValueOutput.CreateInstance<ContactPoint>((FlowNode)o, (string)o, (string)o, (ValueHandler<ContactPoint>)o);
            ValueOutput.CreateInstance<ContactPoint2D>((FlowNode)o, (string)o, (string)o, (ValueHandler<ContactPoint2D>)o);
            ValueOutput.CreateInstance<Collision>((FlowNode)o, (string)o, (string)o, (ValueHandler<Collision>)o);
            ValueOutput.CreateInstance<Collision2D>((FlowNode)o, (string)o, (string)o, (ValueHandler<Collision2D>)o);
            ValueOutput.CreateInstance<RaycastHit>((FlowNode)o, (string)o, (string)o, (ValueHandler<RaycastHit>)o);
            ValueOutput.CreateInstance<RaycastHit2D>((FlowNode)o, (string)o, (string)o, (ValueHandler<RaycastHit2D>)o);
            ValueOutput.CreateInstance<Ray>((FlowNode)o, (string)o, (string)o, (ValueHandler<Ray>)o);
            ValueOutput.CreateInstance<Space>((FlowNode)o, (string)o, (string)o, (ValueHandler<Space>)o);
            ValueOutput.CreateInstance<LayerMask>((FlowNode)o, (string)o, (string)o, (ValueHandler<LayerMask>)o);
        }

        /// <summary>
        /// Instantiates the one-argument generic callback on a null receiver cast to
        /// ReflectedDelegateEvent, once per listed type. Each argument is unboxed or cast from the
        /// null field to the type argument, so the parameter type matches exactly and no conversion
        /// picks a different instantiation. The type list and its order match the other methods,
        /// keeping all nine generic targets covered for the same twenty types.
        /// </summary>
        void FlowCanvas_Nodes_ReflectedDelegateEvent_Callback1_1()
        {
            ((ReflectedDelegateEvent)null).Callback1<bool>((bool)o);
            ((ReflectedDelegateEvent)null).Callback1<float>((float)o);
            ((ReflectedDelegateEvent)null).Callback1<int>((int)o);
            ((ReflectedDelegateEvent)null).Callback1<Vector2>((Vector2)o);
            ((ReflectedDelegateEvent)null).Callback1<Vector3>((Vector3)o);
            ((ReflectedDelegateEvent)null).Callback1<Vector4>((Vector4)o);
            ((ReflectedDelegateEvent)null).Callback1<Quaternion>((Quaternion)o);
            ((ReflectedDelegateEvent)null).Callback1<Keyframe>((Keyframe)o);
            ((ReflectedDelegateEvent)null).Callback1<Bounds>((Bounds)o);
            ((ReflectedDelegateEvent)null).Callback1<Color>((Color)o);
            ((ReflectedDelegateEvent)null).Callback1<Rect>((Rect)o);
            ((ReflectedDelegateEvent)null).Callback1<ContactPoint>((ContactPoint)o);
            ((ReflectedDelegateEvent)null).Callback1<ContactPoint2D>((ContactPoint2D)o);
            ((ReflectedDelegateEvent)null).Callback1<Collision>((Collision)o);
            ((ReflectedDelegateEvent)null).Callback1<Collision2D>((Collision2D)o);
            ((ReflectedDelegateEvent)null).Callback1<RaycastHit>((RaycastHit)o);
            ((ReflectedDelegateEvent)null).Callback1<RaycastHit2D>((RaycastHit2D)o);
            ((ReflectedDelegateEvent)null).Callback1<Ray>((Ray)o);
            ((ReflectedDelegateEvent)null).Callback1<Space>((Space)o);
            ((ReflectedDelegateEvent)null).Callback1<LayerMask>((LayerMask)o);
        }
    }
}
