/*
 * Flow nodes that query a Blackboard supplied through a port instead of the graph's own. This lets
 * a flowscript read variables owned elsewhere. Both nodes expose only value outputs, whose lambdas
 * run each time a connected node pulls the value.
 */
using FlowCanvas;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("HasVariable", 0)]
[Category("Variables/Blackboard")]
[Description("HasVariable")]
public class HasVariable : FlowCanvas.FlowNode
{
    protected override void RegisterPorts()
    {
        var bb = AddValueInput<Blackboard>("Blackboard");
        var varName = AddValueInput<string>("Variable");

        // Returns a bool that answers whether a variable of that name exists on the given
        // blackboard. The answer is not cached between pulls.
        AddValueOutput("Value", () => bb.value.HasVariable(varName.value));
    }
}

[Name("GetVariableValueOrDefault", 0)]
[Category("Variables/Blackboard")]
[Description("Use this to get a variable value or default value from blackboards other than the one this flowscript is using")]
[FlowNode.ContextDefinedOutputs(typeof(Wild))]
public class GetVariableValueOrDefault<T> : FlowCanvas.FlowNode
{
    /// <summary>
    /// Returns one fixed title, so the node shows the same name whatever type argument T is.
    /// </summary>
    public override string name
    {
        get { return "GetVariableValueOrDefault"; }
    }

    protected override void RegisterPorts()
    {
        var bb = AddValueInput<Blackboard>("Blackboard");
        var varName = AddValueInput<string>("Variable");
        var defaultValue = AddValueInput<T>("Default");

        // When the named variable is missing, the value of the Default port is returned instead.
        AddValueOutput("Value", () => bb.value.GetVariableValueOrDefault(varName.value, defaultValue.value));
    }
}
