/*
 * Flow nodes that start and stop a looping sound through the AudioManager singleton. Each passes a
 * string id along with the call, so a stop can name the same id that a play used.
 */
using FlowCanvas;
using FlowCanvas.Nodes;
using ParadoxNotion.Design;
using UnityEngine;

[Name("PlayLoopSound", 0)]
[Category("Audio")]
[Description("PlayLoopSound")]
public class PlayLoopSoundNode : FlowControlNode
{
    protected override void RegisterPorts()
    {
        var id = AddValueInput<string>("id");
        var audioClip = AddValueInput<AudioClip>("AudioClip");

        var outNode = AddFlowOutput("Out");
        AddFlowInput("In", f =>
        {
            // With no AudioManager instance the call is skipped but Out still fires, so a missing
            // manager never halts the graph.
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PlayLoopSound(id.value, audioClip.value);
            }

            outNode.Call(f);
        });
    }
}

[Name("StopLoopSound", 0)]
[Category("Audio")]
[Description("StopLoopSound")]
public class StopLoopSoundNode : FlowControlNode
{
    protected override void RegisterPorts()
    {
        var id = AddValueInput<string>("id");

        var outNode = AddFlowOutput("Out");
        AddFlowInput("In", f =>
        {
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.StopLoopSound(id.value);
            }

            outNode.Call(f);
        });
    }
}
