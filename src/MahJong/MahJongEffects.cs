/// <summary>
/// 拱龙效果
/// </summary>
public class MaJongCathecticEffect : MahJongEffectBase
{
}

/// <summary>
/// 吃牌效果
/// </summary>
public class MaJongEatEffect : MahJongEffectBase
{
}

/// <summary>
/// 摸到花牌补花的效果
/// </summary>
public class MahJongAholdMendFlowerEffect : MahJongEffectBase
{
}

/// <summary>
/// 花猪（罚分）效果
/// </summary>
public class MahJongAmerceEffect : MahJongEffectBase
{
}

/// <summary>
/// 杠牌效果
/// </summary>
public class MahJongGangCardEffect : MahJongEffectBase
{
}

/// <summary>
/// 胡牌效果
/// </summary>
public class MahJongHuCardEffect : MahJongEffectBase
{
}

/// <summary>
/// 报听效果
/// </summary>
public class MahJongListenCardEffect : MahJongEffectBase
{
}

/// <summary>
/// 碰牌效果
/// </summary>
public class MahJongPengCardEffect : MahJongEffectBase
{
}

/// <summary>
/// 七把效果
/// </summary>
public class MahJongQIBaEffect : MahJongEffectBase
{
}

/// <summary>
/// 四喜风效果
/// </summary>
public class MahJongSXFCardEffect : MahJongEffectBase
{
}

/// <summary>
/// 三支箭效果
/// </summary>
public class MahJongSZJCardEffect : MahJongEffectBase
{
}

/// <summary>
/// 四百佬效果
/// </summary>
public class MahJongSiBaiLaoEffect : MahJongEffectBase
{
}

/// <summary>
/// 等待开局效果（比鸡牌桌也用）
/// </summary>
public class MahJongWaitEffect : MahJongEffectBase
{
}

/// <summary>
/// 钻牌效果
/// </summary>
public class MahJongZuanEffect : MahJongEffectBase
{
}

/// <summary>
/// 手牌补花效果
/// </summary>
public class MahJongHandMendFlower : MahJongEffectBase
{
}

/// <summary>
/// 过牌（过百佬）效果
/// </summary>
public class MahJongGuoEffect : MahJongEffectBase
{
    public void PlayerGuoEffect()
    {
        PlaySpineEffect();
    }
}
