/*
 * DatasetSelectionFile is DatasetSelection plus a _FILE suffix, the same pattern UserSelectionKeys
 * follows.
 */
namespace IBM.Data.Tools.Archive {
  public class DatasetSelectionKeys {
    public const string DatasetSelection = "DATASETSELECTION";
    public const string DatasetSelectionFile = "DATASETSELECTION_FILE";
    public const string DatasetSelectionOptions = "DATASET_SELECTION_OPTIONS";	
	}
}
