/*
 * Moves a Transform's local Z position with a DOTween tween started from a FlowCanvas graph.
 * RegisterPorts declares the value inputs and two flow outputs. Each In pulse reads every input at
 * that moment, builds one tween and fires Out at once, while OnComplete fires later, when the
 * tween ends.
 */
using ParadoxNotion.Design;
using FlowCanvas;
using FlowCanvas.Nodes;
using UnityEngine;
using DG.Tweening;

[Name("DOLocalMoveZ")]
[Category("Dotween")]
[Description("DOLocalMoveZ")]
public class DOLocalMoveZNode : FlowControlNode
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
            // With Relative on, EndValue is an offset: local Z 2 plus EndValue 3 ends at 5. Snap
            // rounds the moved value to whole numbers.
            transform.value.DOLocalMoveZ(endValue.value, durationOrSpeed.value, snap.value)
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
            // Out does not wait for the tween to play.
            outPort.Call(f);
        });

    }
}
