/*
 * Declares empty BaseDataPrototype subclasses. LoadData finds SharePrototype and
 * SignInSevenProtoType by name through reflection.
 */
using UnityEngine;
//商城表
public class RandomShopProtoType : BaseDataPrototype 
{
}
//配置表
public class SharePrototype : BaseDataPrototype
{
}

public class SignInMonthProtoType : BaseDataPrototype
{
}
//签到配置表
public class SignInSevenProtoType :BaseDataPrototype
{
}
