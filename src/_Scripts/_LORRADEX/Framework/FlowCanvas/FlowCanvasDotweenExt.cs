/*
 * FlowCanvas nodes that start DOTween tweens from a flow graph. Each node declares its ports once
 * in RegisterPorts. When "In" fires, it reads those ports, builds the tween and calls "Out" at
 * once, so the graph moves on while the tween runs. "OnComplete" is called later with the same
 * Flow when the tween finishes. The transform nodes also link the tween to the graph agent's
 * GameObject and apply relative, speed-based, ease, loop and delay settings. The spiral and
 * camera-shake nodes pass their inputs straight to a single DOTween call.
 */
using DG.Tweening;
using FlowCanvas;
using FlowCanvas.Nodes;
using ParadoxNotion.Design;
using UnityEngine;

[Name("DORotateQuaternion", 0)]
[Category("Dotween")]
[Description("DORotateQuaternion")]
public class DORotateQuaternionNode : FlowControlNode {
    protected override void RegisterPorts() {
        var transform = AddValueInput<Transform>("Transform");
        var endValue = AddValueInput<Quaternion>("EndValue");
        var relative = AddValueInput<bool>("Relative");
        // The default of 1 is a duration in seconds. When SpeedBased is true, DOTween reads the
        // same number as a speed instead.
        var durationOrSpeed = AddValueInput<float>("DurationOrSpeed").SetDefaultAndSerializedValue(1);
        var speedBased = AddValueInput<bool>("SpeedBased");
        var ease = AddValueInput<Ease>("Ease").SetDefaultAndSerializedValue(Ease.Linear);
        // A LoopCount of 1 plays the tween once. In DOTween, -1 loops forever, and an endless
        // tween never reaches OnComplete.
        var loopCount = AddValueInput<int>("LoopCount").SetDefaultAndSerializedValue(1);
        var loopType = AddValueInput<LoopType>("LoopType").SetDefaultAndSerializedValue(LoopType.Restart);
        var delay = AddValueInput<float>("Delay");
        AddValueInput<bool>("Snap");

        var outNode = AddFlowOutput("Out");
        var onComplete = AddFlowOutput("OnComplete");
        AddFlowInput("In", f =>
        {
            // Port values are read here, at trigger time, so wired inputs are current for each
            // call. SetLink kills the tween if the graph agent's GameObject is destroyed, and a
            // killed tween does not raise OnComplete.
            transform.value.DORotateQuaternion(endValue.value, durationOrSpeed.value)
                .SetRelative(relative.value)
                .SetSpeedBased(speedBased.value)
                .SetEase(ease.value)
                .SetLink(graphAgent.gameObject, LinkBehaviour.KillOnDestroy)
                .SetLoops(loopCount.value, loopType.value)
                .SetDelay(delay.value)
                .OnComplete(() => onComplete.Call(f));
            // Out runs right after the tween is created, before it has played any frame. Logic
            // that needs the final rotation must hang off OnComplete instead.
            outNode.Call(f);
        });
    }
}

//---------------------------------------DOLocalRotateQuaternion---------------------------------------
[Name("DOLocalRotateQuaternion", 0)]
[Category("Dotween")]
[Description("DOLocalRotateQuaternion")]
public class DOLocalRotateQuaternionNode : FlowControlNode {
    protected override void RegisterPorts() {
        var transform = AddValueInput<Transform>("Transform");
        var endValue = AddValueInput<Quaternion>("EndValue");
        var relative = AddValueInput<bool>("Relative");
        var durationOrSpeed = AddValueInput<float>("DurationOrSpeed").SetDefaultAndSerializedValue(1);
        var speedBased = AddValueInput<bool>("SpeedBased");
        var ease = AddValueInput<Ease>("Ease").SetDefaultAndSerializedValue(Ease.Linear);
        var loopCount = AddValueInput<int>("LoopCount").SetDefaultAndSerializedValue(1);
        var loopType = AddValueInput<LoopType>("LoopType").SetDefaultAndSerializedValue(LoopType.Restart);
        var delay = AddValueInput<float>("Delay");
        AddValueInput<bool>("Snap");

        var outNode = AddFlowOutput("Out");
        var onComplete = AddFlowOutput("OnComplete");
        AddFlowInput("In", f =>
        {
            // This is the same chain as the world-rotation node, but it targets localRotation. The
            // end value is therefore measured in the parent's space, and the parent's own rotation
            // is not included.
            transform.value.DOLocalRotateQuaternion(endValue.value, durationOrSpeed.value)
                .SetRelative(relative.value)
                .SetSpeedBased(speedBased.value)
                .SetEase(ease.value)
                .SetLink(graphAgent.gameObject, LinkBehaviour.KillOnDestroy)
                .SetLoops(loopCount.value, loopType.value)
                .SetDelay(delay.value)
                .OnComplete(() => onComplete.Call(f));
            outNode.Call(f);
        });
    }
}

//---------------------------------------DOPunchPosition---------------------------------------
[Name("DOPunchPosition", 0)]
[Category("Dotween")]
[Description("DOPunchPosition")]
public class DOPunchPositionNode : FlowControlNode {
    protected override void RegisterPorts() {
        var transform = AddValueInput<Transform>("Transform");
        var endValue = AddValueInput<Vector3>("EndValue");
        var relative = AddValueInput<bool>("Relative");
        var durationOrSpeed = AddValueInput<float>("DurationOrSpeed").SetDefaultAndSerializedValue(1);
        var speedBased = AddValueInput<bool>("SpeedBased");
        var ease = AddValueInput<Ease>("Ease").SetDefaultAndSerializedValue(Ease.Linear);
        var loopCount = AddValueInput<int>("LoopCount").SetDefaultAndSerializedValue(1);
        var loopType = AddValueInput<LoopType>("LoopType").SetDefaultAndSerializedValue(LoopType.Restart);
        var delay = AddValueInput<float>("Delay");
        var snap = AddValueInput<bool>("Snap");

        var outNode = AddFlowOutput("Out");
        var onComplete = AddFlowOutput("OnComplete");
        AddFlowInput("In", f =>
        {
            // Vibrato 10 and elasticity 1 are fixed here rather than exposed as ports. A punch
            // shakes the position by EndValue as an offset and returns to where it started. Snap
            // makes DOTween snap the values to integers.
            transform.value.DOPunchPosition(endValue.value, durationOrSpeed.value, 10, 1f, snap.value)
                .SetRelative(relative.value)
                .SetSpeedBased(speedBased.value)
                .SetEase(ease.value)
                .SetLink(graphAgent.gameObject, LinkBehaviour.KillOnDestroy)
                .SetLoops(loopCount.value, loopType.value)
                .SetDelay(delay.value)
                .OnComplete(() => onComplete.Call(f));
            // The flow continues immediately, so the punch and whatever follows run in the same
            // frame.
            outNode.Call(f);
        });
    }
}

//---------------------------------------DOPunchScale---------------------------------------
[Name("DOPunchScale", 0)]
[Category("Dotween")]
[Description("DOPunchScale")]
public class DOPunchScaleNode : FlowControlNode {
    protected override void RegisterPorts() {
        var transform = AddValueInput<Transform>("Transform");
        var endValue = AddValueInput<Vector3>("EndValue");
        var relative = AddValueInput<bool>("Relative");
        var durationOrSpeed = AddValueInput<float>("DurationOrSpeed").SetDefaultAndSerializedValue(1);
        var speedBased = AddValueInput<bool>("SpeedBased");
        var ease = AddValueInput<Ease>("Ease").SetDefaultAndSerializedValue(Ease.Linear);
        var loopCount = AddValueInput<int>("LoopCount").SetDefaultAndSerializedValue(1);
        var loopType = AddValueInput<LoopType>("LoopType").SetDefaultAndSerializedValue(LoopType.Restart);
        var delay = AddValueInput<float>("Delay");
        AddValueInput<bool>("Snap");

        var outNode = AddFlowOutput("Out");
        var onComplete = AddFlowOutput("OnComplete");
        AddFlowInput("In", f =>
        {
            // Uses the same fixed vibrato 10 and elasticity 1 as the position punch, and no
            // snapping argument is passed. EndValue is the punch amount added to the current
            // scale. For example, 0.2 on each axis swings a unit scale toward 1.2 and settles back
            // at 1.
            transform.value.DOPunchScale(endValue.value, durationOrSpeed.value, 10, 1f)
                .SetRelative(relative.value)
                .SetSpeedBased(speedBased.value)
                .SetEase(ease.value)
                .SetLink(graphAgent.gameObject, LinkBehaviour.KillOnDestroy)
                .SetLoops(loopCount.value, loopType.value)
                .SetDelay(delay.value)
                .OnComplete(() => onComplete.Call(f));
            outNode.Call(f);
        });
    }
}

//---------------------------------------DOSpiral---------------------------------------
[Name("DOSpiral", 0)]
[Category("Dotween")]
[Description("DOSpiral")]
public class DOSpiralNode : FlowControlNode {
    protected override void RegisterPorts() {
        var transform = AddValueInput<Transform>("Transform");
        // This port's value is passed as the spiral's duration argument.
        var duration = AddValueInput<float>("EndValue");
        var axis = AddValueInput<Vector3>("Axis").SetDefaultAndSerializedValue(Vector3.up);
        var spiralMode = AddValueInput<SpiralMode>("SpiralMode");
        var speed = AddValueInput<float>("Speed").SetDefaultAndSerializedValue(1);
        var frequency = AddValueInput<float>("Frequency").SetDefaultAndSerializedValue(10);
        var depth = AddValueInput<float>("Depth");
        var snapping = AddValueInput<bool>("Snapping");

        var outNode = AddFlowOutput("Out");
        var onComplete = AddFlowOutput("OnComplete");
        AddFlowInput("In", f =>
        {
            // No link, ease, loops or delay are applied here. As a result, this tween is not tied
            // to the graph agent's lifetime the way the transform nodes above are.
            transform.value.DOSpiral(duration.value, axis.value, spiralMode.value, speed.value, frequency.value,
                    depth.value, snapping.value)
                .OnComplete(() => onComplete.Call(f));
            outNode.Call(f);
        });
    }
}

//---------------------------------------Camera shake position---------------------------------------
[Name("CameraShakePosition", 0)]
[Category("Dotween")]
[Description("CameraShakePosition")]
public class CameraShakePositionNode : FlowControlNode {
    protected override void RegisterPorts() {
        // The defaults are 1 second, strength 3 in world units, 10 vibrations, randomness 90 and
        // fade-out on, so the shake dies down toward the end.
        var duration = AddValueInput<float>("Duration").SetDefaultAndSerializedValue(1);
        var strength = AddValueInput<float>("Strength").SetDefaultAndSerializedValue(3);
        var vibrato = AddValueInput<int>("Vibrato").SetDefaultAndSerializedValue(10);
        var randomness = AddValueInput<float>("Randomness").SetDefaultAndSerializedValue(90);
        var fadeOut = AddValueInput<bool>("FadeOut").SetDefaultAndSerializedValue(true);

        var outNode = AddFlowOutput("Out");
        var onComplete = AddFlowOutput("OnComplete");
        AddFlowInput("In", f =>
        {
            // Camera.main is looked up each time In fires, so the shake goes to whichever camera
            // holds that role at that moment. The tween is not linked to the graph agent.
            Camera.main.DOShakePosition(duration.value, strength.value, vibrato.value, randomness.value, fadeOut.value)
                .OnComplete(() => onComplete.Call(f));
            outNode.Call(f);
        });
    }
}

//---------------------------------------Camera shake rotation---------------------------------------
[Name("CameraShakeRotation", 0)]
[Category("Dotween")]
[Description("CameraShakeRotation")]
public class CameraShakeRotationNode : FlowControlNode {
    protected override void RegisterPorts() {
        var duration = AddValueInput<float>("Duration").SetDefaultAndSerializedValue(1);
        // Strength here is in degrees for the rotation shake, which explains the larger default of
        // 90 against 3 units for the position shake.
        var strength = AddValueInput<float>("Strength").SetDefaultAndSerializedValue(90);
        var vibrato = AddValueInput<int>("Vibrato").SetDefaultAndSerializedValue(10);
        var randomness = AddValueInput<float>("Randomness").SetDefaultAndSerializedValue(90);
        var fadeOut = AddValueInput<bool>("FadeOut").SetDefaultAndSerializedValue(true);

        var outNode = AddFlowOutput("Out");
        var onComplete = AddFlowOutput("OnComplete");
        AddFlowInput("In", f =>
        {
            Camera.main.DOShakeRotation(duration.value, strength.value, vibrato.value, randomness.value, fadeOut.value)
                .OnComplete(() => onComplete.Call(f));
            outNode.Call(f);
        });
    }
}
