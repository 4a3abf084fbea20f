/*
 * Flow node that asks the AudioManager singleton to play a music clip with a fade time in seconds.
 * It skips the call when no manager exists and always continues through Out.
 */
using FlowCanvas;
using FlowCanvas.Nodes;
using ParadoxNotion.Design;
using UnityEngine;

[Name("PlayMusic", 0)]
[Category("Audio")]
[Description("PlayMusic")]
public class PlayMusicNode : FlowControlNode
{
    protected override void RegisterPorts()
    {
        var audioClip = AddValueInput<AudioClip>("AudioClip");
        var fadeSeconds = AddValueInput<float>("FadeSeconds");

        var outNode = AddFlowOutput("Out");
        AddFlowInput("In", f =>
        {
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PlayMusic(audioClip.value, fadeSeconds.value);
            }

            outNode.Call(f);
        });
    }
}
