// Tests of the graph nodes: tween, audio and blackboard nodes run as a graph calls them.
using FlowCanvas;
using FlowCanvas.Nodes;
using NodeCanvas.Framework;
using UnityEngine;
using Xunit;

public class GraphNodeTests
{
    /// <summary>
    /// Probe counts the flow calls that reach its In port and holds a value input for reading
    /// another node's output.
    /// </summary>
    class Probe<T> : FlowControlNode
    {
        public int calls;
        public ValueInput<T> v;
        protected override void RegisterPorts()
        {
            AddFlowInput("In", f => calls++);
            v = AddValueInput<T>("V");
        }
    }

    /// <summary>
    /// The agent is set before BuildPorts, so that the named ports exist by the time the helpers
    /// look them up.
    /// </summary>
    static N Node<N>(Component agent = null) where N : FlowNode, new()
    {
        var n = new N { graphAgent = agent };
        n.BuildPorts();
        return n;
    }

    static void Set<T>(FlowNode n, string port, T value)
    {
        ((ValueInput<T>)n.GetInputPort(port)).SetDefaultAndSerializedValue(value);
    }

    /// <summary>
    /// Reading p.v.value pulls from the bound output each time, so later changes to the node's
    /// inputs show up without binding again.
    /// </summary>
    static Probe<T> Read<T>(FlowNode n, string port)
    {
        var p = Node<Probe<T>>();
        p.v.BindTo((ValueOutput)n.GetOutputPort(port));
        return p;
    }

    /// <summary>
    /// On connects a node's flow output to a probe, so the probe's calls count how many times that
    /// output fired.
    /// </summary>
    static Probe<bool> On(FlowNode n, string port)
    {
        var p = Node<Probe<bool>>();
        ((FlowOutput)n.GetOutputPort(port)).BindTo((FlowInput)p.GetInputPort("In"));
        return p;
    }

    /// <summary>
    /// Each call starts a fresh Flow at the node's In port.
    /// </summary>
    static void Call(FlowNode n)
    {
        ((FlowInput)n.GetInputPort("In")).Call(new Flow());
    }

    [Fact]
    public void TweenNodeMovesCallsOutThenOnCompleteAndDiesWithItsAgent()
    {
        Scene.Empty();
        var agent = new GameObject("Graph");
        var target = new GameObject("Target").transform;
        var node = Node<DOMoveNode>(agent.transform);
        Set(node, "Transform", target);
        Set(node, "EndValue", new Vector3(3, 0, 0));
        Set(node, "DurationOrSpeed", 1f);
        var @out = On(node, "Out");
        var done = On(node, "OnComplete");
        // Out must fire at once; the 1 s tween is part-way at 30 frames and reaches x 3 by 62
        // frames, firing OnComplete once.
        Call(node);
        Assert.Equal(1, @out.calls);
        EngineHost.Run(30);
        Assert.InRange(target.position.x, 1.2f, 1.8f);
        Assert.Equal(0, done.calls);
        EngineHost.Run(32);
        Assert.Equal(3f, target.position.x, 3);
        Assert.Equal(1, done.calls);
        target.position = Vector3.zero;
        // Destroying the agent ten frames into a second run is expected to stop the tween where it
        // is, with no second OnComplete.
        Call(node);
        EngineHost.Run(10);
        Object.Destroy(agent);
        EngineHost.Frame();
        float x = target.position.x;
        Assert.InRange(x, 0.1f, 1f);
        EngineHost.Run(70);
        Assert.Equal(x, target.position.x);
        Assert.Equal(1, done.calls);
    }

    [Fact]
    public void AudioNodesReachTheAudioManagerOrDoNothing()
    {
        Scene.Empty();
        var clip = new AudioClip("hit");
        var play = Node<PlaySoundNode>();
        Set(play, "AudioClip", clip);
        var mute = Node<MuteMusicNode>();
        Set(mute, "Mute", true);
        var muted = Read<bool>(Node<IsMusicMuteNode>(), "IsMusicMute");
        var @out = On(play, "Out");
        // With no AudioManager in the scene, the nodes must still pass flow on but play and mute
        // nothing.
        Call(play);
        Call(mute);
        Assert.Equal(1, @out.calls);
        Assert.Empty(AudioSource.played);
        Assert.False(muted.v.value);
        // Once a manager exists, the same nodes reach it; music started while muted is recorded as
        // "bgm(muted)".
        new GameObject("AudioManager").AddComponent<AudioManager>();
        Call(play);
        Call(mute);
        Assert.Equal(new[] { "hit" }, AudioSource.played);
        Assert.True(muted.v.value);
        var music = Node<PlayMusicNode>();
        Set(music, "AudioClip", new AudioClip("bgm"));
        Call(music);
        Assert.Contains("bgm(muted)", AudioSource.played);
    }

    [Fact]
    public void BlackboardNodesAnswerWithTheDefaultWhereMissing()
    {
        Scene.Empty();
        var bb = new GameObject("BB").AddComponent<Blackboard>();
        bb.variables["hp"] = new Variable { value = 3 };
        var has = Node<HasVariable>();
        var get = Node<GetVariableValueOrDefault<int>>();
        Set(has, "Blackboard", bb);
        Set(get, "Blackboard", bb);
        Set(get, "Default", 7);
        var hasOut = Read<bool>(has, "Value");
        var getOut = Read<int>(get, "Value");
        // The names are set after the probes are bound, so each read reflects the current
        // variable: "hp" gives its 3 and "mp" falls back to the default 7.
        Set(has, "Variable", "hp");
        Set(get, "Variable", "hp");
        Assert.True(hasOut.v.value);
        Assert.Equal(3, getOut.v.value);
        Set(has, "Variable", "mp");
        Set(get, "Variable", "mp");
        Assert.False(hasOut.v.value);
        Assert.Equal(7, getOut.v.value);
    }
}
