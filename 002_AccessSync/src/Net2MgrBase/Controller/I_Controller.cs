namespace Net2MgrBase.Controller
{
    public delegate void BoolValueChangeHandler(object sender, bool value);
    public delegate void IntValueChangeHandler(object sender, int value);

    /// <summary>
    /// One page of the configuration wizard. A concealed page is skipped by Next and Back.
    /// </summary>
    public interface I_Controller
    {
        bool MustBeConcealed { get; set; }

        /// <summary>Loads the stored settings into the page.</summary>
        void Init();
        void Activate();
        void DeActivate();
        void WriteSettings();
        bool IsValid();
        bool IsChanged();
    }
}
