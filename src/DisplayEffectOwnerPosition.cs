/// <summary>
/// A cast on the owner (animation 1) and an animation at the tile paramX/paramY (animation 2, on a
/// pooled sprite), played together; it completes when both have. The effects built on it give
/// another second part (mOther), and mWait holds that part back until the cast is over.
/// </summary>
public class DisplayEffectOwnerPosition : DisplayEffect {
    public DisplayEffectMCOwner mOwner = new DisplayEffectMCOwner();
    public DisplayEffectMC mOther;
    public bool mWait = false;
    int mOver = 0;//完成的部分

    public void Display_EffectOwnerPosition(Eff param) {
        DisplayEffectMCPosition position = new DisplayEffectMCPosition();
        position.Display_EffectMCPosition(param, 2);
        Display_EffectOwnerAnd(param, position);
    }

    protected void Display_EffectOwnerAnd(Eff param, DisplayEffectMC other) {
        Display_Effect(param);
        mOwner.Display_EffectMCOwner(param, 1);
        mOther = other;
    }

    public override void TheInit() {
        base.TheInit();
        mOwner.complete = processComplete1;
        mOther.complete = processComplete2;
        mOwner.TheInit();
        mOther.TheInit();
    }

    public override void start() {
        mOwner.start();
        if (!mWait) {
            mOther.start();
        }
        base.start();
    }

    public override void TheUpdate() {
        mOwner.TheUpdate();
        mOther.TheUpdate();
        base.TheUpdate();
    }

    public override void DestroyTheEnd() {
        mOwner.DestroyTheEnd();
        mOther.DestroyTheEnd();
        base.DestroyTheEnd();
    }

    /// <summary>
    /// The cast is over; a second part held back starts now.
    /// </summary>
    void processComplete1() {
        if (mWait) {
            mOther.start();
        }
        processOver();
    }

    protected virtual void processComplete2() {
        processOver();
    }

    void processOver() {
        mOver++;
        if (mOver == 2) {
            dispatchComplete(mOwner.EffectObj);
        }
    }
}
