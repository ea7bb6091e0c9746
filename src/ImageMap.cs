/*
 * Loads a texture description XML and turns each listed sprite region into an ImageMapElement,
 * cropping it from the texture that the description names. Paths are built by plain string
 * concatenation onto the game data folder. When the texture format cannot be decoded, the elements
 * are still listed by id without images, and the exception is then passed on.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Xml;

namespace dordeTia.NPCEditor
{
    public class ImageMap
    {
        public ObservableCollection<ImageMapElement> ImageMapElements { get; set; }
        public string ImagePath;
        public string XMLFileName;

        public ImageMap()
        {
            XMLFileName = "";
            ImageMapElements = new ObservableCollection<ImageMapElement>();
        }

        public void Load(string gameDataPath, string XMLFileName)
        {
            // Load xml description
            XmlDocument doc = new XmlDocument();

            try
            {
                doc.Load(gameDataPath + "configs\\ui\\textures_descr\\" + XMLFileName);
            }
            catch (Exception e)
            {
                throw e;
            }

            XmlElement root = doc.DocumentElement;
            // The root's first child is treated as the texture entry. Its name attribute gives the
            // texture path without extension, and its children are the sprite regions.
            ImagePath = root.FirstChild.Attributes.GetNamedItem("name")?.Value;

            // Load image
            Uri uriSource = new Uri(gameDataPath + "textures\\" + ImagePath + ".dds");
            BitmapImage img = null;

            try
            {
                // WPF throws NotSupportedException here when no installed codec can decode the
                // file, which sends control to the id-only fallback below.
                img = new BitmapImage(uriSource);

                // Loop through each element
                foreach (XmlNode element in root.FirstChild)
                {
                    // Get attributes
                    string id = element.Attributes.GetNamedItem("id")?.Value;
                    // A missing coordinate attribute passes null to Int32.Parse, which throws
                    // ArgumentNullException. That exception is not caught here, so the load stops
                    // with only the elements read so far added.
                    int x = Int32.Parse(element.Attributes.GetNamedItem("x")?.Value);
                    int y = Int32.Parse(element.Attributes.GetNamedItem("y")?.Value);
                    int width = Int32.Parse(element.Attributes.GetNamedItem("width")?.Value);
                    int height = Int32.Parse(element.Attributes.GetNamedItem("height")?.Value);

                    // Crop sprite image
                    CroppedBitmap cropped = null;
                    if (img != null)
                    {
                        // The rectangle is in texture pixels: x,y is the top-left corner, and
                        // width,height is the size.
                        cropped = new CroppedBitmap(img, new Int32Rect(x, y, width, height));
                    }

                    ImageMapElements.Add(new ImageMapElement(id, x, y, width, height, cropped));
                }
            }
            catch (NotSupportedException e)
            {
                // Fallback for DDS files, not gonna support it, just load list elements
                foreach (XmlNode element in root.FirstChild)
                {
                    // Get attributes
                    string id = element.Attributes.GetNamedItem("id")?.Value;

                    // Id-only elements have zero coordinates and a null CroppedImage.
                    ImageMapElements.Add(new ImageMapElement(id));
                }

                throw e;
            }
        }
    }

    public class ImageMapElement
    {
        public string ElementId { get; }

        public int StartX { get; }

        public int StartY { get; }

        public int Width { get; }

        public int Height { get; }

        public CroppedBitmap CroppedImage { get; set; }

        public ImageMapElement(string elementId)
        {
            ElementId = elementId;
        }

        public ImageMapElement(string elementId, int startX, int startY, int width, int height, CroppedBitmap croppedImage) : this(elementId)
        {
            StartX = startX;
            StartY = startY;
            Width = width;
            Height = height;
            CroppedImage = croppedImage;
        }

        /// <summary>
        /// Returning the id lets a list show the element without a data template.
        /// </summary>
        public override string ToString()
        {
            return ElementId;
        }
    }
}
