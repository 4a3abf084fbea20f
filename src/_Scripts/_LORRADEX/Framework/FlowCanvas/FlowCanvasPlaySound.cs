/*
 * Flow node that plays a clip through the AudioManager singleton when one exists, then always
 * continues through Out.
 */
using FlowCanvas;
using FlowCanvas.Nodes;
using ParadoxNotion.Design;
using UnityEngine;

[Name("PlaySound", 0)]
[Category("Audio")]
[Description("PlaySound")]
public class PlaySoundNode : FlowControlNode
{
    protected override void RegisterPorts()
    {
        var audioClip = AddValueInput<AudioClip>("AudioClip");

        var outNode = AddFlowOutput("Out");
        AddFlowInput("In", f =>
        {
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PlaySound(audioClip.value);
            }

            outNode.Call(f);
        });
    }
}
