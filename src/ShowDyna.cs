/*
 * Subclasses DynamicBase; its overrides only call the base versions.
 */
using UnityEngine;

public class ShowDyna : DynamicBase
{
    public override void Start()
    {
        base.Start();
    }

    protected override void MainClick() //重写基类方法
    {
        base.MainClick();
    }

    public override void Update()
    {
        base.Update();
    }
}
