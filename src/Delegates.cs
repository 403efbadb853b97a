/*
 * Callback shapes for clicked labels, integer events such as a finished level or a picked level,
 * and single parts.
 */
namespace velbevel
{
    public delegate void StringDelegate(object sender, string text);
    public delegate void IntDelegate(object sender, int value);
    public delegate void LevelPartDelegate(Blob3D part);
}
