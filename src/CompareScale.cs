/*
 * Holds hard-coded tuning data for each card. GetMenValue builds a fresh MenController from a card
 * name and an AnimalType: the type picks a common rotation, and the name picks scale, offsets and,
 * for dinosaurs, a position and an action number. A name with no case keeps the type's rotation
 * and leaves the other fields at their defaults. The two dictionaries list the ocean and dinosaur
 * card names with the same y angles that GetMenValue uses for those types.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CompareScale
{
    /// <summary>
    /// Every ocean card maps to 270, the y of the ocean menRot.
    /// </summary>
    static Dictionary<string, int> OceanModelRotation = new Dictionary<string, int> {
        {"ankang",270},
        {"baofangfu",270},
        {"dabaisha",270},
        {"fufen",270},
        {"haibao",270},
        {"haigui",270},
        {"haishi",270},
        {"haima",270},
        {"haitun",270},
        {"haixiang",270},
        {"hetun",270},
        {"hujing",270},
        {"jianyu",270},
        {"lanjing",270},
        {"shiziyu",270},
        {"shuangjisha",270},
        {"wuzei",270},
        {"xiaochouyu",270},
        {"yewenyinjiao",270},
        {"zhangyu",270}
    };
    /// <summary>
    /// Every dinosaur card maps to -40, matching the y of the dinosaur menRot; jilong and ji_long
    /// are separate keys.
    /// </summary>
    static Dictionary<string, int> DinoModelRotation = new Dictionary<string, int> {
        {"aidemengdunlong",-40},
        {"bawanglong",-40},
        {"fuzhilong",-40},
        {"jilong",-40},
        {"ji_long",-40},
        {"jiasidunlong",-40},
        {"jialong",-40},
        {"jianlong",-40},
        {"jiaobilong",-40},
        {"lengchilong",-40},
        {"liandaolong",-40},
        {"shangchilong",-40},
        {"sielong",-40},
        {"qianshoulong",-40},
        {"yilong",-40},
        {"yinwuzuilong",-40},
        {"yuandinglong",-40},
        {"yuanjiaolong",-40},
        {"zhilong",-40},
        {"zhonglong",-40}
    };
    /// <summary>
    /// 获得模糊动物卡的配置数据
    /// </summary>
    /// <param name="name"></param>
    /// <param name="animalType"></param>
    /// <returns></returns>
    public static MenController GetMenValue(string name, AnimalType animalType)
    {
        // A new object on each call, so changes a caller makes never reach later results.
        MenController controller = new MenController();
        switch (animalType)
        {
            // menRot is the same for every ocean name, including unlisted ones; only the
            // name-based fields below differ.
            case AnimalType.OceanAnim:
                //动物卡的批量选中态信息统一~~~
                controller.menRot = new Vector3(0, 270, 0);
                // Every listed ocean card gets diverDepth 20. fromPosx never decreases as
                // sizeScale grows, from 35 for the small entries up to 60 for xiaochouyu at 50.
                // From sizeScale 15 upward, diverHeight is at or below minus sizeScale.
                switch (name)
                {
                    // ankang and hetun share the same four values: 30, 20, -30, 50.
                    case "ankang":
                        controller.sizeScale = 30;
                        controller.diverDepth = 20;
                        controller.diverHeight = -30;
                        controller.fromPosx = 50;
                        break;
                    // baofangfu and wuzei sit 5 below minus their sizeScale; the other entries
                    // from 15 up match it exactly.
                    case "baofangfu":
                        controller.sizeScale = 25;
                        controller.diverDepth = 20;
                        controller.diverHeight = -30;
                        controller.fromPosx = 45;
                        break;
                    case "dabaisha":
                        controller.sizeScale = 8;
                        controller.diverDepth = 20;
                        controller.diverHeight = -10;
                        controller.fromPosx = 35;
                        break;
                    case "fufen":
                        controller.sizeScale = 6;
                        controller.diverDepth = 20;
                        controller.diverHeight = -10;
                        controller.fromPosx = 35;
                        break;
                    case "haibao":
                        controller.sizeScale = 11;
                        controller.diverDepth = 20;
                        controller.diverHeight = -12;
                        controller.fromPosx = 35;
                        break;
                    case "haigui":
                        controller.sizeScale = 15;
                        controller.diverDepth = 20;
                        controller.diverHeight = -15;
                        controller.fromPosx = 40;
                        break;
                    // haishi, haitun and dabaisha share 8, 20, -10, 35.
                    case "haishi":
                        controller.sizeScale = 8;
                        controller.diverDepth = 20;
                        controller.diverHeight = -10;
                        controller.fromPosx = 35;
                        break;
                    // haima and shiziyu are identical: 40, 20, -40, 55.
                    case "haima":
                        controller.sizeScale = 40;
                        controller.diverDepth = 20;
                        controller.diverHeight = -40;
                        controller.fromPosx = 55;
                        break;
                    case "haitun":
                        controller.sizeScale = 8;
                        controller.diverDepth = 20;
                        controller.diverHeight = -10;
                        controller.fromPosx = 35;
                        break;
                    case "haixiang":
                        controller.sizeScale = 7;
                        controller.diverDepth = 20;
                        controller.diverHeight = -10;
                        controller.fromPosx = 35;
                        break;
                    case "hetun":
                        controller.sizeScale = 30;
                        controller.diverDepth = 20;
                        controller.diverHeight = -30;
                        controller.fromPosx = 50;
                        break;
                    case "hujing":
                        controller.sizeScale = 6;
                        controller.diverDepth = 20;
                        controller.diverHeight = -10;
                        controller.fromPosx = 35;
                        break;
                    case "jianyu":
                        controller.sizeScale = 20;
                        controller.diverDepth = 20;
                        controller.diverHeight = -20;
                        controller.fromPosx = 45;
                        break;
                    // lanjing has the smallest sizeScale, 3, and the only diverHeight above -10.
                    case "lanjing":
                        controller.sizeScale = 3;
                        controller.diverDepth = 20;
                        controller.diverHeight = -6;
                        controller.fromPosx = 35;
                        break;
                    case "shiziyu":
                        controller.sizeScale = 40;
                        controller.diverDepth = 20;
                        controller.diverHeight = -40;
                        controller.fromPosx = 55;
                        break;
                    case "shuangjisha":
                        controller.sizeScale = 7;
                        controller.diverDepth = 20;
                        controller.diverHeight = -10;
                        controller.fromPosx = 35;
                        break;
                    case "wuzei":
                        controller.sizeScale = 15;
                        controller.diverDepth = 20;
                        controller.diverHeight = -20;
                        controller.fromPosx = 40;
                        break;
                    // Largest ocean entry: sizeScale 50 with the farthest fromPosx, 60.
                    case "xiaochouyu":
                        controller.sizeScale = 50;
                        controller.diverDepth = 20;
                        controller.diverHeight = -50;
                        controller.fromPosx = 60;
                        break;
                    case "yewenyinjiao":
                        controller.sizeScale = 20;
                        controller.diverDepth = 20;
                        controller.diverHeight = -20;
                        controller.fromPosx = 45;
                        break;
                    case "zhangyu":
                        controller.sizeScale = 35;
                        controller.diverDepth = 20;
                        controller.diverHeight = -35;
                        controller.fromPosx = 50;
                        break;
                }
                break;
            //陆地
            case AnimalType.LandAnim:
                // Land, sky and insect types share rotation (0, 270, 0) and a single case for the
                // empty name. Any other name returns every other field at zero, including
                // sizeScale.
                controller.menRot = new Vector3(0, 270, 0);
                switch (name)
                {
                    // Only the empty name matches, giving sizeScale 1 with zero depth and height;
                    // fromPosx stays 0.
                    case "":
                        controller.sizeScale = 1;
                        controller.diverDepth = 0;
                        controller.diverHeight = 0;
                        break;
                }
                break;
            // Same values as the land branch.
            case AnimalType.SkyAnim:
                controller.menRot = new Vector3(0, 270, 0);
                switch (name)
                {
                    case "":
                        controller.sizeScale = 1;
                        controller.diverDepth = 0;
                        controller.diverHeight = 0;
                        break;
                }
                break;
            // Same values as the land branch.
            case AnimalType.InsectAnim:
                controller.menRot = new Vector3(0, 270, 0);
                switch (name)
                {
                    case "":
                        controller.sizeScale = 1;
                        controller.diverDepth = 0;
                        controller.diverHeight = 0;
                        break;
                }
                break;
            case AnimalType.DinosoursAnim:
                // Dinosaurs tilt x by 10 as well as turning y to -40. They set menPos and
                // actionInt instead of the depth, height and offset fields, which stay 0.
                controller.menRot = new Vector3(10, -40, 0);
                switch (name)
                {
                    // Most dinosaur cards share menPos (40, -45, 40); only yuandinglong and
                    // zhonglong, both at sizeScale 5, sit lower at y -50.
                    case "aidemengdunlong":
                        controller.sizeScale = 6;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 3;
                        break;
                    case "bawanglong":
                        controller.sizeScale = 6;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 3;
                        break;
                    case "fuzhilong":
                        controller.sizeScale = 10;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 3;
                        break;
                    case "jilong":
                        controller.sizeScale = 15;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 3;
                        break;
                    // jilong and ji_long share sizeScale 15 but differ in actionInt, 3 against 2.
                    case "ji_long":
                        controller.sizeScale = 15;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 2;
                        break;
                    // Here actionInt 1 goes only with sizes from 15 to 22, e.g. lengchilong 20 and
                    // shangchilong 22; actionInt 3 covers sizes 5 to 15.
                    case "jiasidunlong":
                        controller.sizeScale = 15;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 1;
                        break;
                    case "jialong":
                        controller.sizeScale = 7;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 3;
                        break;
                    case "jianlong":
                        controller.sizeScale = 12;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 2;
                        break;
                    case "jiaobilong":
                        controller.sizeScale = 12;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 2;
                        break;
                    case "lengchilong":
                        controller.sizeScale = 20;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 1;
                        break;
                    case "liandaolong":
                        controller.sizeScale = 8;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 3;
                        break;
                    case "shangchilong":
                        controller.sizeScale = 22;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 1;
                        break;
                    case "sielong":
                        controller.sizeScale = 12;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 3;
                        break;
                    case "qianshoulong":
                        controller.sizeScale = 22;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 1;
                        break;
                    case "yilong":
                        controller.sizeScale = 15;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 2;
                        break;
                    case "yinwuzuilong":
                        controller.sizeScale = 22;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 1;
                        break;
                    case "yuandinglong":
                        controller.sizeScale = 5;
                        controller.menPos = new Vector3(40, -50, 40);
                        controller.actionInt = 3;
                        break;
                    case "yuanjiaolong":
                        controller.sizeScale = 15;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 1;
                        break;
                    case "zhilong":
                        controller.sizeScale = 17;
                        controller.menPos = new Vector3(40, -45, 40);
                        controller.actionInt = 1;
                        break;
                    case "zhonglong":
                        controller.sizeScale = 5;
                        controller.menPos = new Vector3(40, -50, 40);
                        controller.actionInt = 3;
                        break;
                }
                break;
        }
        // Returned even when nothing matched, so the result is never null.
        return controller;
    }
}

/// <summary>
/// Field holder filled by GetMenValue; any field a branch skips keeps its default zero, so a caller
/// cannot tell an unset value from a configured 0.
/// </summary>
public class MenController
{
    /// <summary>
    /// 缩放比
    /// </summary>
    public float sizeScale;
    /// <summary>
    /// 深度
    /// </summary>
    public float diverDepth;
    /// <summary>
    /// 高度
    /// </summary>
    public float diverHeight;

    /// <summary>
    /// 窗口弹出位置偏移
    /// </summary>
    public float fromPosx;

    /// <summary>
    /// 角色公转初始位置
    /// </summary>
    public Vector3 menPos;
    /// <summary>
    /// 角色公转初始角度
    /// </summary>
    public Vector3 menRot;

    /// <summary>
    /// Set only for dinosaur entries, to 1, 2 or 3, the same range as the action integer
    /// playDinosoursAnim sets; other types leave it 0.
    /// </summary>
    public int actionInt;
}
