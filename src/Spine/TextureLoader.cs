/*
 * Loads an atlas page's texture from a path, unloads one passed as object, and lists wrap modes.
 */
namespace Spine {
    public interface TextureLoader {
        void Load (AtlasPage page, string path);
        void Unload (object texture);
    }

    public enum TextureWrap {
        MirroredRepeat, ClampToEdge, Repeat
    }
}
