/*
 * Defines a block with four variants chosen by the data field of its value. Data 0 to 2 are
 * missiles built from a model mesh named "Missile", and data 3 is a launcher built from a mesh
 * named "Plate". Initialize loads one texture and one model per variant from the two parallel name
 * arrays, then bakes each mesh into a BlockMesh. The getters for pressure, description, name, icon
 * offset and scale switch on that same data field, and DrawBlock picks its mesh and texture by it
 * as an index. GenerateTerrainVertices emits nothing.
 */
using System.Collections.Generic;
using Engine;
using Engine.Graphics;
using Game;

namespace GaldaVik {
    public class MissileBlock : Block {
        public const int Index = 555;
        /// <summary>
        /// One baked mesh per missile variant, indexed by data 0 to 2, filled in Initialize; the
        /// launcher has its own field below.
        /// </summary>
        public BlockMesh[] m_missileBlockMeshes = new BlockMesh[3];
        public BlockMesh m_launcherBlockMesh = new BlockMesh();
        /// <summary>
        /// Index i of both arrays holds the assets for data value i, so they must keep the same
        /// order as m_modelNames and m_textureNames.
        /// </summary>
        private Model[] m_models = new Model[4];
        private Texture2D[] m_textures = new Texture2D[4];
        
        /// <summary>
        /// Also returned as display names by GetDisplayName, indexed directly by the data value.
        /// </summary>
        private static string[] m_modelNames = {"小牛b导弹", "反飞行导弹", "mk83伪核弹", "导弹发射装置"};
        private static string[] m_textureNames = {"小牛b导弹P", "反飞行导弹P", "mk83伪核弹P", "导弹发射装置P"};

        public override void Initialize() {
            for (int i = 0; i < 4; i++) {
                m_textures[i] = ContentManager.Get<Texture2D>(m_textureNames[i]);
                m_models[i] = ContentManager.Get<Model>(m_modelNames[i]);
            }
            
            for (int i = 0; i < 3; i++) {
                m_missileBlockMeshes[i] = new BlockMesh();
                // The bone's absolute transform keeps the part where the model placed it, and the
                // extra -0.5 on Y lowers it by half a block; the launcher below gets the same
                // shift.
                Matrix boneTransform = BlockMesh.GetBoneAbsoluteTransform(m_models[i].FindMesh("Missile", true).ParentBone);
                m_missileBlockMeshes[i].AppendModelMeshPart(
                    m_models[i].FindMesh("Missile", true).MeshParts[0],
                    boneTransform * Matrix.CreateTranslation(0f, -0.5f, 0f),
                    false, false, true, false,
                    Color.White
                );
            }
            
            Matrix transform = BlockMesh.GetBoneAbsoluteTransform(m_models[3].FindMesh("Plate", true).ParentBone);
            m_launcherBlockMesh.AppendModelMeshPart(
                m_models[3].FindMesh("Plate", true).MeshParts[0],
                transform * Matrix.CreateTranslation(0f, -0.5f, 0f),
                false, false, true, false,
                Color.White
            );

            // The projectile settings are assigned after base.Initialize, so anything the base
            // call sets for them is replaced.
            base.Initialize();
            DisintegratesOnHit = true;
            ProjectileTipOffset = 0.05f;
            ProjectileDamping = 0.985f;
        }

        /// <summary>
        /// Base pressure per variant; MissileBlockBehavior.TryExplodeBlock scales it again per
        /// variant. The launcher (data 3) gets 0, which that method treats as no explosion.
        /// </summary>
        public override float GetExplosionPressure(int value) {
            switch (Terrain.ExtractData(value)) {
                case 0: return 5000f;
                case 1: return 8750.543f;
                case 2: return 6000f;
                default: return 0f;
            }
        }

        public override string GetDescription(int value) {
            switch (Terrain.ExtractData(value)) {
                case 0: return "AGM-65 '小牛' (英语：AGM-65 Maverick)，也称'幼畜'导弹，是美国研制的一种为近距离空中支援而开发的空对地战术导弹 (AGM) ，射程48公里。\n它能有效地打击各种战术目标，包括装甲单位、防空设备，舰艇，地面运输部队及燃料储存设施等。该弹有7种改型，\n分别为'小牛'A型、B型、C型、D型、E型、F型、和G型，本导弹为?型，其代号为AGM-65。";
                case 1: return "不说是导弹我还以为是飞船呢";
                case 2: return "火药庫(库)一样的威力";
                case 3: return "你可真是个[危险人物] \n\n模组作者:示例作者\n模型提供/修改:示例建模师/示例修改者\n\n(本模组发布于中文社区[m.schub.top/com])\n未经授权禁止转载!";
                default: return DefaultDescription;
            }
        }

        public override string GetDisplayName(SubsystemTerrain subsystemTerrain, int value) {
            int variant = Terrain.ExtractData(value);
            return m_modelNames[variant];
        }

        public override Vector3 GetIconViewOffset(int value, DrawBlockEnvironmentData environmentData) {
            // Only the launcher is lifted by half a unit in its icon; the missiles use the default
            // offset.
            if (Terrain.ExtractData(value) == 3) {
                return new Vector3(0f, 0.5f, 0f);
            }
            return DefaultIconViewOffset;
        }

        public override float GetIconViewScale(int value, DrawBlockEnvironmentData environmentData) {
            // Data 1 has no case of its own and falls into the default 0.0085, along with any
            // unknown value.
            switch (Terrain.ExtractData(value)) {
                case 0: return 0.0125f;
                case 2: return 0.0215f;
                case 3: return 0.85f;
                default: return 0.0085f;
            }
        }

        /// <summary>
        /// Yields four creative items, data 0 through 3, with the middle value of MakeBlockValue
        /// set to 0.
        /// </summary>
        public override IEnumerable<int> GetCreativeValues() {
            for (int i = 0; i < 4; i++) {
                yield return Terrain.MakeBlockValue(BlockIndex, 0, i);
            }
        }

        /// <summary>
        /// The launcher is drawn at twice the requested size and the missiles at four times.
        /// Initialize fills every array slot, so the ?? fallbacks to slot 0 only matter when a slot
        /// is null.
        /// </summary>
        public override void DrawBlock(PrimitivesRenderer3D primitivesRenderer, int value, Color color, float size, ref Matrix matrix, DrawBlockEnvironmentData environmentData) {
            int variant = Terrain.ExtractData(value);
            if (variant == 3) {
                BlocksManager.DrawMeshBlock(
                    primitivesRenderer,
                    m_launcherBlockMesh,
                    m_textures[variant] ?? m_textures[0],
                    color,
                    2f * size,
                    ref matrix,
                    environmentData
                );
            } else {
                BlocksManager.DrawMeshBlock(
                    primitivesRenderer,
                    m_missileBlockMeshes[variant] ?? m_missileBlockMeshes[0],
                    m_textures[variant] ?? m_textures[0],
                    color,
                    4f * size,
                    ref matrix,
                    environmentData
                );
            }
        }

        /// <summary>
        /// Left empty, so a placed block of this type adds no terrain geometry.
        /// </summary>
        public override void GenerateTerrainVertices(BlockGeometryGenerator generator, TerrainGeometry geometry,
            int value, int x, int y, int z) { }
    }
}
