/*
 * Decodes a UTF-8 byte stream into rows of tab-separated fields and gives typed readers for a cell
 * by row and column. Initialize must run before any reader. A row holds only the columns its line
 * has.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

// Reads a tab separated text table: one record a line, an optional first line starting with '#' names the columns.
public class MythScript {

    private List<string[]>      dataList;

    //============================================================
    public void Initialize( XMemoryStream memoryStream ) {
        dataList = new List<string[]>();

        // Removes a leading byte order mark so it does not stick to the first field.
        string      text = Encoding.UTF8.GetString( memoryStream.ToArray() ).TrimStart( '\uFEFF' );
        bool        firstLine = true;

        foreach ( string each in text.Split( '\n' ) ) {
            // Removes the carriage return left by Windows line endings.
            string  line = each.TrimEnd( '\r' );

            // Blank lines are skipped and do not count as the first line, so a header after blank
            // lines is still dropped.
            if ( line.Trim().Length == 0 )
                continue;

            if ( firstLine ) {
                firstLine = false;
                if ( line.StartsWith( "#" ) )
                    continue;
            }

            dataList.Add( line.Split( '\t' ) );
        }
    }

    public int DataCount() {
        return dataList.Count;
    }

    //============================================================
    private string Field( int row, int column ) {
        // Throws ArgumentOutOfRangeException for a row or column that does not exist. Fields are
        // trimmed before parsing.
        return dataList[row][column].Trim();
    }

    public ushort GetDataUInt16( int row, int column ) {
        // Culture-invariant parsing. An empty or non-numeric field throws FormatException, and an
        // out-of-range value throws OverflowException.
        return ushort.Parse( Field( row, column ), CultureInfo.InvariantCulture );
    }

    public int GetDataInt( int row, int column ) {
        return int.Parse( Field( row, column ), CultureInfo.InvariantCulture );
    }

    public sbyte GetDataInt8( int row, int column ) {
        return sbyte.Parse( Field( row, column ), CultureInfo.InvariantCulture );
    }

    public short GetDataInt16( int row, int column ) {
        return short.Parse( Field( row, column ), CultureInfo.InvariantCulture );
    }

    public string GetDataString( int row, int column, int length ) {
        string  data = Field( row, column );
        // Cuts the text to at most length characters. A 40-character name read with 32 keeps its
        // first 32.
        return data.Length > length ? data.Substring( 0, length ) : data;
    }

    /// <summary>
    /// Reads count consecutive columns starting at column. Column 2 with count 3 reads columns 2, 3
    /// and 4, each as an unsigned 16-bit value.
    /// </summary>
    public List<int> GetDataUInt16Array( int row, int column, int count ) {
        List<int>   list = new List<int>();
        for ( int i = 0; i < count; i ++ ) {
            list.Add( GetDataUInt16( row, column + i ) );
        }
        return list;
    }

} // public class MythScript { // end
