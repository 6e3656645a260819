// Stand-in for XNA 4 (Microsoft.Xna.Framework): the content manager, holding the content root folder.
// Assets are loaded by the FlatRedBall stand-in from their files (PNG and our own small formats).
using System;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        public ContentManager(IServiceProvider serviceProvider)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }
            RootDirectory = string.Empty;
        }

        public string RootDirectory { get; set; }
    }
}
