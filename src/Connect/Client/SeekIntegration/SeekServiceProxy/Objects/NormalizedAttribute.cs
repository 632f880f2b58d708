/*
 * Plain data classes with no behaviour, chained by inheritance. Single carries a display name,
 * numeric and range flags, a numeric value, three range strings, and display and actual values.
 * Attribute adds a Form type (Single, Range or List) and a name. NormalizedAttribute adds an id, a
 * value unit id and a normalized value.
 */
using System;

namespace Connect.Client.SeekIntegration.SeekServiceProxy.Objects
{
  public class Single
  {
    #region Properties
    public string DisplayName { get; set; }

    public bool IsNumeric { get; set; }
    public bool IsRange { get; set; }
    
    public double NumericValue { get; set; }

    public string RangeFirst { get; set; }
    public string RangeIncrement { get; set; }
    public string RangeLast { get; set; }

    public string DisplayValue { get; set; }

    public string ActualValue { get; set; }
    #endregion
  }

  public class Attribute : Single
  {
    #region Enumerations
    public enum Form
    {
      Single,
      Range,
      List
    }
    #endregion

    #region Properties
    public Form Type { get; set; }
    public string Name { get; set; }
    #endregion
  }

  public class NormalizedAttribute : Attribute
  {
    #region Properties
    public string Id { get; set; }
    public string ValueUnitId { get; set; }
    public string NormalizedValue { get; set; }
    #endregion
  }
}
