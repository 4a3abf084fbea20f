/*
 * Flow nodes that set and read the AudioManager's two separate mute flags, one for music and one
 * for sound. The setters write a flag only when a manager instance exists, but still continue the
 * flow. The getters have no flow ports; they are value outputs re-evaluated whenever a connected
 * node pulls them.
 */
using FlowCanvas;
using FlowCanvas.Nodes;
using ParadoxNotion.Design;

[Name("MuteMusic", 0)]
[Category("Audio")]
[Description("MuteMusic")]
public class MuteMusicNode : FlowControlNode
{
    protected override void RegisterPorts()
    {
        var mute = AddValueInput<bool>("Mute");

        var outNode = AddFlowOutput("Out");
        AddFlowInput("In", f =>
        {
            if (AudioManager.Instance != null)
            {
                // Assigns the flag directly, so true mutes and false unmutes. Triggering the node
                // again with the same value simply writes it once more.
                AudioManager.Instance.MusicMute = mute.value;
            }

            outNode.Call(f);
        });
    }
}

[Name("MuteSound", 0)]
[Category("Audio")]
[Description("MuteSound")]
public class MuteSoundNode : FlowControlNode
{
    protected override void RegisterPorts()
    {
        var mute = AddValueInput<bool>("Mute");

        var outNode = AddFlowOutput("Out");
        AddFlowInput("In", f =>
        {
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.SoundMute = mute.value;
            }

            outNode.Call(f);
        });
    }
}

[Name("IsSoundMute", 0)]
[Category("Audio")]
[Description("IsSoundMute")]
public class IsSoundMuteNode : FlowControlNode
{
    protected override void RegisterPorts()
    {
        AddValueOutput<bool>("IsMuteSound", () =>
        {
            // The && short-circuits before touching a missing manager, so when there is no manager
            // the result reads as not muted.
            return AudioManager.Instance != null && AudioManager.Instance.SoundMute;
        });
    }
}

[Name("IsMusicMute", 0)]
[Category("Audio")]
[Description("IsMusicMute")]
public class IsMusicMuteNode : FlowControlNode
{
    protected override void RegisterPorts()
    {
        AddValueOutput<bool>("IsMusicMute", () =>
        {
            return AudioManager.Instance != null && AudioManager.Instance.MusicMute;
        });
    }
}
