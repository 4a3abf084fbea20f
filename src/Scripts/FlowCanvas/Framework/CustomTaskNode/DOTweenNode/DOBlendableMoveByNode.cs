/*
 * FlowCanvas node. When its In port fires, it starts a DOBlendableMoveBy tween on the input
 * Transform using the values on its ports. Flow continues through Out at once and through
 * OnComplete when the tween ends. The tween is tied to the graph agent's object and killed when
 * that object is destroyed.
 */
using FlowCanvas;
using FlowCanvas.Nodes;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// DOBlendable一组补间移动
/// </summary>
[Name("DOBlendableMoveBy")]
[Category("Dotween")]
[Description("DOBlendableMoveBy")]
public class DOBlendableMoveByNode : FlowControlNode
{
    protected override void RegisterPorts()
    {

        var transformInput = AddValueInput<Transform>("Transform");
        var byValueInput = AddValueInput<Vector3>("byValue");
        var relativeInput = AddValueInput<bool>("Relative");
        // DurationOrSpeed is in seconds, unless SpeedBased is set, in which case it is units per
        // second.
        var durationOrSpeedInput = AddValueInput<float>("DurationOrSpeed").SetDefaultAndSerializedValue(1);
        var speedBasedInput = AddValueInput<bool>("SpeedBased");
        var easeInput = AddValueInput<Ease>("Ease").SetDefaultAndSerializedValue(Ease.Linear);
        var loopCountInput = AddValueInput<int>("LoopCount").SetDefaultAndSerializedValue(1);
        var loopTypeInput = AddValueInput<LoopType>("LoopType").SetDefaultAndSerializedValue(LoopType.Restart);
        var delayInput = AddValueInput<float>("Delay");
        var snapInput = AddValueInput<bool>("Snap");
        var outputFlow = AddFlowOutput("Out");
        var onComplete = AddFlowOutput("OnComplete");
        AddFlowInput("In", delegate (Flow f)
        {
            // Port values are read each time In fires. A LoopCount of -1 loops forever, so
            // OnComplete never fires.
            transformInput.value.DOBlendableMoveBy(byValueInput.value, durationOrSpeedInput.value, snapInput.value).SetRelative(relativeInput.value).SetSpeedBased(speedBasedInput.value).SetEase(easeInput.value).SetLink(base.graphAgent.gameObject, LinkBehaviour.KillOnDestroy).SetLoops(loopCountInput.value, loopTypeInput.value).SetDelay(delayInput.value).OnComplete(delegate
            {
                onComplete.Call(f);
            });
            // Out is called right after the tween is created, before any movement.
            outputFlow.Call(f);
        });
    }
}
