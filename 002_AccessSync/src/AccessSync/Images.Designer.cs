namespace AccessSync
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    internal class Images
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Images()
            : base()
        {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((Images.resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(ResourceStrings.StringTable.GetString206(), typeof(Images).Assembly);
                    Images.resourceMan = temp;
                }
                return Images.resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return Images.resourceCulture;
            }
            set
            {
                Images.resourceCulture = value;
            }
        }
        
        internal static global::System.Drawing.Bitmap BitmapPrimary()
        {
            object obj = Images.ResourceManager.GetObject(ResourceStrings.StringTable.GetString207(), Images.resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }

        internal static global::System.Drawing.Bitmap BitmapSecondary()
        {
            object obj = Images.ResourceManager.GetObject(ResourceStrings.StringTable.GetString208(), Images.resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }

        internal static global::System.Drawing.Bitmap BitmapTertiary()
        {
            object obj = Images.ResourceManager.GetObject(ResourceStrings.StringTable.GetString209(), Images.resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }

        internal static global::System.Drawing.Bitmap BitmapQuaternary()
        {
            object obj = Images.ResourceManager.GetObject(ResourceStrings.StringTable.GetString210(), Images.resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }

        internal static global::System.Drawing.Bitmap BitmapFifth()
        {
            object obj = Images.ResourceManager.GetObject(ResourceStrings.StringTable.GetString211(), Images.resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }

        internal static global::System.Drawing.Bitmap BitmapSixth()
        {
            object obj = Images.ResourceManager.GetObject(ResourceStrings.StringTable.GetString212(), Images.resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }

        internal static global::System.Drawing.Bitmap BitmapSeventh()
        {
            object obj = Images.ResourceManager.GetObject(ResourceStrings.StringTable.GetString213(), Images.resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }

        internal static global::System.Drawing.Icon IconDefault()
        {
            object obj = Images.ResourceManager.GetObject(ResourceStrings.StringTable.GetString214(), Images.resourceCulture);
            return ((global::System.Drawing.Icon)(obj));
        }
    }
}
