/*
 * Blackboard helpers. One checks the variables dictionary for a name, and the other returns the
 * stored value, or the given fallback when the name is missing.
 */
using NodeCanvas.Framework;
using UnityEngine;

/// <summary>
/// flowcanvas黑板
/// </summary>
public static class FlowCanvasBlackboardExt
{
    /// <summary>
    /// 是否有特定变量
    /// </summary>
    public static bool HasVariable(this IBlackboard blackboard, string varName)
    {
        return blackboard.variables.ContainsKey(varName);
    }

    /// <summary>
    /// 获取变量，没有变量则使用默认变量
    /// </summary>
    public static T GetVariableValueOrDefault<T>(this IBlackboard blackboard, string varName, T defaultValue = default(T))
    {
        // Only a missing name uses the fallback. An existing variable is always read through
        // GetVariableValue<T>.
        if (blackboard.HasVariable(varName))
        {
            return blackboard.GetVariableValue<T>(varName);
        }
        else
        {
            return defaultValue;
        }
    }
}
