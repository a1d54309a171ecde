/*
 * Holds the three colour themes used by the stages and hands one out for each stage index. Themes
 * repeat in a cycle of three. Each theme is built once, when the static array is initialized, by
 * parsing hex strings into Color values with hexToColor. Callers such as CoinArea read single
 * fields of the returned StageTheme.
 */
using System.Globalization;
using UnityEngine;

public static class GameColor
{   
    public static StageTheme GetTheme(int stageIdx)
    {
        // The modulus keeps any non-negative index inside the three-entry array; e.g. stage 4
        // gives 4 % 3 = 1, the second theme, and stages 0, 3 and 6 share the first. Adding a theme
        // means changing this divisor as well.
        int idx = stageIdx % 3;
        return stagesColor[idx];
    }

    public static StageTheme GetCurrTheme()
    {
        return GetTheme(GlobalValue.currStageIdx);
    }

    public static Color hexToColor(string hex)
    {
        // Both prefixes are stripped, so 0xRRGGBB, #RRGGBB and plain RRGGBB are all accepted; the
        // remaining text needs at least six hex digits, or Substring throws.
        hex = hex.Replace ("0x", string.Empty);
        hex = hex.Replace ("#", string.Empty);
        byte a = 255;
        byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);

        // Alpha stays 255 unless exactly eight digits remain; e.g. FF000080 yields red with alpha
        // 128, while a seven-digit string ignores its last digit.
        if (hex.Length == 8) {
            a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
        }

        // Color32 converts implicitly to Color, scaling each byte to the 0..1 range, e.g. 128
        // becomes about 0.502.
        return new Color32(r,g,b,a);
    }
    
    /// <summary>
    /// Entries are positional: each constructor call follows StageTheme's parameter order, so the
    /// trailing comments label slots in that order. The final string is kept as raw hex text and is
    /// not parsed. Index 0 serves every stage index divisible by three.
    /// </summary>
    public static StageTheme[] stagesColor = new StageTheme[]
    {
        new StageTheme(
            hexToColor("ffb41d"), new Color[]
            {
                hexToColor("ff850b"),
                hexToColor("e05328"),
                hexToColor("ea6024")
            }, new Color[]
            {
                hexToColor("ffa710"),
                hexToColor("d66f07")
            },
            hexToColor("f0922f"), //LvButtonsDisableText
            hexToColor("fc9c10"), //Card
            hexToColor("ef8425"), //Box
            hexToColor("f49e14"), //BoxDropShadow
            hexToColor("ef7216"), //AnsHint
            hexToColor("ea8018"), //CoinShadow
            hexToColor("ffec66"), new Color[] //Collecting, Result
            {
                hexToColor("ffb81a"),
                hexToColor("ffab17"),
                hexToColor("f9920b")
            },
            new Color[] //ResultParticle
            {
                hexToColor("fff7a9"),
                hexToColor("f9920b")
            },
            hexToColor("dc5c0f"), //TowerGrad
            hexToColor("ef9007"), //Ribon
            new Color[] //StartBtnDisable
            {
                hexToColor("ffa20d"),
                hexToColor("ffb92e")
            }, "#BE6302FF"
        ), 
        new StageTheme(
            hexToColor("36c9cc"), new Color[]
            {
                hexToColor("19929e"),
                hexToColor("19929e"),
                hexToColor("18718c")
            }, new Color[]
            {
                hexToColor("1ed1cc"),
                hexToColor("198282")
            },
            hexToColor("1b9494"),
            hexToColor("14aab2"),
            hexToColor("178496"),
            hexToColor("22afaf"),
            hexToColor("178496"),
            hexToColor("23a4ad"),
            hexToColor("69fffb"), new Color[]
            {
                hexToColor("17c1c1"),
                hexToColor("14a6ad"),
                hexToColor("199fa5")
            }, new Color[]
            {
                hexToColor("64f4f0"),
                hexToColor("199fa5")
            },
            hexToColor("00859a"),
            hexToColor("2ab7b7"),
            new Color[]
            {
                hexToColor("33b9bc"),
                hexToColor("38cece")
            }, "#1A7884FF"
        ),
        new StageTheme(
            hexToColor("f9756b"), new Color[]
            {
                hexToColor("db4c49"),
                hexToColor("c44141"),
                hexToColor("ffae0d")
            }, new Color[]
            {
                hexToColor("f56357"),
                hexToColor("b33333")
            },
            hexToColor("ca4444"),
            hexToColor("d84a4a"),
            hexToColor("cc3e3e"),
            hexToColor("e0254b"),
            hexToColor("b23636"),
            hexToColor("e0524b"),
            hexToColor("ffcccc"), new Color[]
            {
                hexToColor("ff867d"),
                hexToColor("f9756b"),
                hexToColor("dd4f4b")
            },
            new Color[]
            {
                hexToColor("ffb4ae"),
                hexToColor("dd4f4b")
            },
            hexToColor("de4b3d"), //Tower
            hexToColor("f9756b"), //Ribon
            new Color[]
            {
                hexToColor("f26561"),
                hexToColor("ff7b78")
            }, "#872121FF")
    };
}
