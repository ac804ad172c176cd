namespace VelleRix.CD.Controls
{
    /// <summary>
    /// The province and city selects of a search form: the cascade of CascadeControl, whose markup
    /// names the province and city text boxes that the form reads.
    /// </summary>
    public class ProvinceCityCascade : CascadeControl
    {
    }
}
