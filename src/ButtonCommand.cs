/*
 * Plain data holders for ribbon-style commands: ButtonCommand describes one button's label,
 * images, command and target panel, and PanelCommand describes a panel by id, caption, column
 * count and style.
 */
namespace VelveLor
{
    public class ButtonCommand
    {
        public string text { get; set; }
        public string image { get; set; }
        public string largeImage { get; set; }
        public string command { get; set; }
        public string panel { get; set; }
        /// <summary>
        /// Enables positional deconstruction, e.g. var (t, i, l, c, p) = button; outputs follow the
        /// property order.
        /// </summary>
        public void Deconstruct(out string text, out string image, out string largeImage, out string command, out string panel)
        {
            text = this.text;
            image = this.image;
            largeImage = this.largeImage;
            command = this.command;
            panel = this.panel;
        }
    }

    public class PanelCommand
    {
        public string id { get; set; }
        public string text { get; set; }
        public int columns { get; set; }
        public string style { get; set; }
    }
}
