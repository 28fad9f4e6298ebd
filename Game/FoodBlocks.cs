/*
 * Declares food block types numbered 999 down to 986. Nine FoodBlock subclasses pass a model path,
 * an identity transform, a tint colour and a final number to their base. Five fruit FlatBlocks add
 * only an Index.
 */
using Engine;
using System;
using TemplatesDatabase;
namespace Game
{
    /// <summary>
    /// 食物的方块（动物肉）
    /// </summary>
    public class S4 : FoodBlock
    {
        /// <summary>
        /// The fruit chest in Blocks.cs drops the fruit, 990 to 986, by their Index constants.
        /// </summary>
        public new const int Index = 999;
        /// <summary>
        /// The final argument follows the model in every case: Bird 239, Meat 240, Fish 241 and
        /// Bread 242.
        /// </summary>
        public S4() : base("Models/Bird", Matrix.Identity, new Color(78, 31, 31), 239)
        {
        }
    }
    /// <summary>
    /// 食物的方块（动物肉）
    /// </summary>
    public class S5 : FoodBlock
    {
        public new const int Index = 998;
        /// <summary>
        /// S4, S5 and S6 share the colour (78, 31, 31) across the Bird, Meat and Fish models, and
        /// S1, S2 and S3 repeat those models with (35, 35, 35).
        /// </summary>
        public S5() : base("Models/Meat", Matrix.Identity, new Color(78, 31, 31), 240)
        {
        }
    }
    /// <summary>
    /// 食物的方块（谷物）
    /// </summary>
    public class BrdBlock : FoodBlock
    {
        public new const int Index = 997;
        /// <summary>
        /// BrdBlock, BrdBlock1 and BrdBlock2 differ only in colour and Index.
        /// </summary>
        public BrdBlock() : base("Models/Bread", Matrix.Identity, new Color(63, 47, 17), 242)
        {
        }
    }
    /// <summary>
    /// 食物的方块（谷物）
    /// </summary>
    public class BrdBlock2 : FoodBlock
    {
        public new const int Index = 996;
        public BrdBlock2() : base("Models/Bread", Matrix.Identity, new Color(210, 150, 130), 242)
        {
        }
    }
    /// <summary>
    /// 食物的方块（动物肉）
    /// </summary>
    public class S1 : FoodBlock
    {
        public new const int Index = 995;
        public S1() : base("Models/Bird", Matrix.Identity, new Color(35, 35, 35), 239)
        {
        }
    }
    /// <summary>
    /// 食物的方块（动物肉）
    /// </summary>
    public class S2 : FoodBlock
    {
        public new const int Index = 994;
        public S2() : base("Models/Meat", Matrix.Identity, new Color(35, 35, 35), 240)
        {
        }
    }
    /// <summary>
    /// 食物的方块（动物肉）
    /// </summary>
    public class S3 : FoodBlock
    {
        public new const int Index = 993;
        public S3() : base("Models/Fish", Matrix.Identity, new Color(35, 35, 35), 241)
        {
        }
    }
    /// <summary>
    /// 食物的方块（谷物）
    /// </summary>
    public class BrdBlock1 : FoodBlock
    {
        public new const int Index = 992;
        public BrdBlock1() : base("Models/Bread", Matrix.Identity, new Color(61, 143, 48), 242)
        {
        }
    }
    /// <summary>
    /// 食物的方块（动物肉）
    /// </summary>
    public class S6 : FoodBlock
    {
        public new const int Index = 991;
        public S6() : base("Models/Fish", Matrix.Identity, new Color(78, 31, 31), 241)
        {
        }
    }
    /// <summary>
    /// 食物的方块（水果）
    /// </summary>
    public class PINGGUO : FlatBlock
    {
        /// <summary>
        /// The fruit classes keep FlatBlock's defaults. SHUIGUODBX adds PINGGUO every round and the
        /// other four fruits only on 22% rolls.
        /// </summary>
        public new const int Index = 990;
        public PINGGUO()
        {
        }
    }
    /// <summary>
    /// 食物的方块（水果）
    /// </summary>
    public class XUELI : FlatBlock
    {
        public new const int Index = 989;
        public XUELI()
        {
        }
    }
    /// <summary>
    /// 食物的方块（水果）
    /// </summary>
    public class NINGMENG : FlatBlock
    {
        public new const int Index = 988;
        public NINGMENG()
        {
        }
    }
    /// <summary>
    /// 食物的方块（水果）
    /// </summary>
    public class YINGTAO : FlatBlock
    {
        public new const int Index = 987;
        public YINGTAO()
        {
        }
    }
    /// <summary>
    /// 食物的方块（水果）
    /// </summary>
    public class CHENGZI : FlatBlock
    {
        public new const int Index = 986;
        public CHENGZI()
        {
        }
    }
}
