/*
 * Editor tool that cuts sub-images out of an atlas texture. Separate reads the XML text asset img
 * from Resources and walks the children of its MyGUI root. For each child whose texture attribute
 * exactly equals pngFile, it copies the size-by-point rectangle of resTexture into a new PNG under
 * the Assets folder and appends that size to outp.txt there. The fields from picName to picHeight
 * hold only the current item and are overwritten on each pass.
 */
using System;
using System.IO;
using UnityEngine;
using System.Xml;

/// <summary>
/// 拆分图片为小图片
/// </summary>
public class spreateTexture : MonoBehaviour
{
    private Texture2D newTexture;//生成的图片
    public Texture2D resTexture;//需要处理的图片
    public String pngFile;//需要拆分的图集名称
    public String outName;//输出图片名称
    private Color color;
    String picName;
    int picPos_x;
    int picPos_y;
    int picWidth;
    int picHeight;
    /// <summary>
    /// 创建文件
    /// </summary>
    /// <param name="_path">路径</param>
    /// <param name="name">文件名</param>
    /// <returns>StreamWriter类型文件对象</returns>
    private StreamWriter createFile(String _path, String name)
    {

        StreamWriter sw;
        // An existing file is appended to rather than replaced, so outp.txt grows across runs; the
        // caller owns the returned writer and must close it.
        FileInfo t = new FileInfo(_path + "/" + name);
        if (t.Exists)
        {
            sw = t.AppendText();
        }
        else
        {
            sw = t.CreateText();
        }
        return sw;
    }

    [ContextMenu("separate")]
    void Separate()
    {
        String path = Application.dataPath;

        StreamWriter sw = createFile(path, "outp.txt");
        int i = 0;
        //加载XMl
        XmlDocument doc = new XmlDocument();
        // A null resolver stops the parser from fetching external DTDs or entities.
        doc.XmlResolver = null;
        //TextAsset中的下面这个方式得到的是原始的XML文件，可以自己动态创建这个文件。Assets/Resources下
        UnityEngine.Object res = Resources.Load("img");
        //下面这种方式加载出来的是utf-8格式的
        String xml = res.ToString();
        doc.LoadXml(xml);

        //获得根结点
        XmlNode map = doc.SelectSingleNode("MyGUI");
        //遍历子节点
        XmlNodeList nodeList = map.ChildNodes;
        string texture, size, point;
        foreach (XmlNode node in nodeList)
        {
            // Every child of MyGUI must be an element, and so must its first child, or these casts
            // throw InvalidCastException.
            XmlElement first = (XmlElement)node;
            picName = first.GetAttribute("name");
            XmlNode list = first.FirstChild;
            XmlElement converArea = (XmlElement)list;
            texture = converArea.GetAttribute("texture");
            if (texture == pngFile)
            {
                size = converArea.GetAttribute("size");
                sw.WriteLine(size);
                i++;
                // size and point are space-separated integers such as "32 16", which gives width
                // 32 and height 16; any other text makes Convert.ToInt32 throw.
                string[] spl = size.Split(' ');
                picWidth = Convert.ToInt32(spl[0]);
                picHeight = Convert.ToInt32(spl[1]);
                // point is read from the first child of the first child of the texture element.
                XmlNode rect = converArea.FirstChild.FirstChild;
                XmlElement pos = (XmlElement)rect;
                point = pos.GetAttribute("point");
                string[] spl1 = point.Split(' ');
                picPos_x = Convert.ToInt32(spl1[0]);
                picPos_y = Convert.ToInt32(spl1[1]);
                //新建图片
                Debug.Log("start -->" + picName);
                newTexture = new Texture2D(picWidth, picHeight);

                // point counts rows from the atlas top while Texture2D counts from the bottom, so
                // rows are flipped on read, e.g. atlas height 256 and h 10 reads row 245.
                // resTexture must be imported as readable for GetPixel.
                for (int h = picPos_y; h < picPos_y + picHeight; h++)
                {
                    for (int w = picPos_x; w < picPos_x + picWidth; w++)
                    {
                        color = resTexture.GetPixel(w, resTexture.height - 1 - h);
                        // The destination is flipped the same way, so the region's top row lands
                        // in the new texture's top row; for example, with picHeight 10, h equal to
                        // picPos_y writes to y 9.
                        newTexture.SetPixel(w - picPos_x, picHeight - 1 - (h - picPos_y), color);
                    }
                }
                newTexture.Apply();
                //当你开始获取像素的时候可以用GetPixel和SetPixel属性（可以是由从开始到结束，由Getpixel Setpixel共同获取），然后在传递给Texture2D.
                //Apply(Boolean updateMipmaps = true, Boolean makeNoLongerReadable = false)，当你改变texture像素后和压缩之前，在你的texture上仅仅调用一次此方法
                byte[] pic = newTexture.EncodeToPNG();//PNG
                // The file name is outName followed by the XML name, and an existing file with
                // that name is overwritten.
                File.WriteAllBytes(path + "/" + outName + picName + ".png", pic);
                Debug.Log("done!");
            }
        }
        // Closing flushes the size lines written to outp.txt.
        sw.Close();
        sw.Dispose();
    }
}
