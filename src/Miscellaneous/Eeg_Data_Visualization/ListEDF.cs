using System;
using System.Collections;
using System.Collections.Generic;

namespace EDF {

/// <summary>
/// Interesting info about EDF files: https://www.biosemi.com/faq/file_format.htm
/// A data record of an EDF file: lists of values sorted by their name.
/// </summary>
public class EDFDataRecord : SortedList<String, List<float>>
{
}
}
