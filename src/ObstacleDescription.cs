/*
 * XML-serializable obstacle position, read from the attributes x and y.
 */
using System.Xml.Serialization;

public class ObstacleDescription
{
    [XmlAttribute ( "x" )]
    public float x;

    [XmlAttribute ( "y" )]
    public float y;
}
