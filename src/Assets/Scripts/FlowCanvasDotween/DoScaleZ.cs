/*
 * Tweens only the Z component of a Transform's local scale with DOTween, triggered by a FlowCanvas
 * In pulse. Every setting is taken from the value inputs at pulse time. Out continues the graph
 * immediately, while OnComplete waits for the tween to end or never fires if it is killed first.
 */
using ParadoxNotion.Design;
using FlowCanvas;
using FlowCanvas.Nodes;
using UnityEngine;
using DG.Tweening;

[Name("DOScaleZ")]
[Category("Dotween")]
[Description("DOScaleZ")]
public class DOScaleZNode : FlowControlNode
{
    protected override void RegisterPorts()
    {
        var transform = AddValueInput<Transform>("Transform");
        var endValue = AddValueInput<float>("EndValue");
        var relative = AddValueInput<bool>("Relative");
        var durationOrSpeed = AddValueInput<float>("DurationOrSpeed").SetDefaultAndSerializedValue(1);
        var speedBased = AddValueInput<bool>("SpeedBased");
        var ease = AddValueInput<Ease>("Ease").SetDefaultAndSerializedValue(Ease.Linear);
        var loopCount = AddValueInput<int>("LoopCount").SetDefaultAndSerializedValue(1);
        var loopType = AddValueInput<LoopType>("LoopType").SetDefaultAndSerializedValue(LoopType.Restart);
        var delay = AddValueInput<float>("Delay");
        var snap = AddValueInput<bool>("Snap");

        var outPort = AddFlowOutput("Out");
        var onComplete = AddFlowOutput("OnComplete");

        AddFlowInput("In", (f) =>
        {
            // A LoopCount of -1 makes DOTween loop forever, so OnComplete is then never reached.
            transform.value.DOScaleZ(endValue.value, durationOrSpeed.value)
                .SetRelative(relative.value)
                .SetSpeedBased(speedBased.value)
                .SetEase(ease.value)
                .SetLink(graphAgent.gameObject, LinkBehaviour.KillOnDestroy)
                .SetLoops(loopCount.value,loopType.value)
                .SetDelay(delay.value)
                .OnComplete(() =>
                {
                    onComplete.Call(f);
                });
            // Out runs synchronously inside the In handler, before the tween has advanced.
            outPort.Call(f);
        });

    }

}
