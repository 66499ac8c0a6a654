using System.Collections.Generic;

/// <summary>
/// 字典扩展类 
/// </summary>
public static class DictionaryExtension
{
    /// <summary>
    /// 查询字典(不存在则直接返回Null值)
    /// </summary>
    /// <typeparam name="Tkey">键类型</typeparam>
    /// <typeparam name="Tvalue">值类型</typeparam>
    public static Tvalue TryGet<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dict, Tkey key)
    {
        Tvalue tvalue;
        // A missing key yields default(Tvalue): null for references, zero for numbers.
        dict.TryGetValue(key, out tvalue);
        return tvalue;
    }
}
