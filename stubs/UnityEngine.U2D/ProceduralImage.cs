// Stand-in for the Procedural UI Image asset's UnityEngine.UI.ProceduralImage.ProceduralImage (a
// rounded UI image), used by UITimer for its fillAmount.
namespace UnityEngine.UI.ProceduralImage
{
    public class ProceduralImage : Image { }
}
