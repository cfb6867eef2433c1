/// <summary>
/// A cast on the owner and an animation on the target object (paramID), drawn on the target as if
/// the target had cast it.
/// </summary>
public class DisplayEffectOwnerTarget : DisplayEffectOwnerPosition {
    public void Display_EffectOwnerTarget(Eff param) {
        Eff onTarget = new Eff();
        onTarget.resID = param.resID;
        onTarget.skill_type = param.skill_type;
        onTarget.ownerID = param.paramID;
        onTarget.paramID = param.paramID;
        onTarget.paramX = param.paramX;
        onTarget.paramY = param.paramY;
        DisplayEffectMCOwner target = new DisplayEffectMCOwner();
        target.Display_EffectMCOwner(onTarget, 2);
        Display_EffectOwnerAnd(param, target);
    }
}
