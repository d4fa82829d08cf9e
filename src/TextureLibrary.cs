namespace BadCaterpillar
{
    /// <summary>
    /// Names for TextureManager.Textures positions. Each value is the texture's index in
    /// TextureManager's load order.
    /// </summary>
    public class TextureLibrary
    {
        public enum TextureID
        {
            LaserIcon = 6,
            BombIcon = 7,
            ReverseIcon = 8,
            MultiShotIcon = 9,
            Points1500 = 10,
            Points1500_2 = 11,
            Points1500_3 = 12,
            RubyIcon = 14,
            RubyIcon2 = 15,
            RubyIcon3 = 16,
            Points2000 = 18,
            Points2000_2 = 19,
            Points2000_3 = 20,
            FastSpeedIcon = 21,
            GoldIcon = 22,
            GoldIcon2 = 23,
            GoldIcon3 = 24,
            RailIcon = 27,
            ItemFreezeIcon = 28
        }
    }
}
