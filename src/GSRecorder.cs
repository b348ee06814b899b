/*
 * Records a bike ride as frames sampled every quarter second and converts them to and from
 * strings. Each GSFrame holds a time plus the pose of six parts: body, both wheels, both forks and
 * the rider. GSObjectFrame stores only the y and z of a position and all four rotation components,
 * so a frame read back has position.x at zero. Two formats exist: comma-separated text through a
 * float queue, and base64 binary, which ConvertToString uses.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

public class GSRecorder : MonoBehaviour {

    public GSBike bike;
    public int framesCount;

    /// <summary>
    /// The initial capacity of 500 holds 125 seconds of samples at 0.25 s before the list grows.
    /// </summary>
    public List<GSFrame> frames = new List<GSFrame>( 500 );

    void Awake() {
        useGUILayout = false;
        frames.Clear( );
    }

    public void StartRecord( ) {
        StartCoroutine( record( ) );
    }

    public void StopRecord( ) {
        // Stops every coroutine on this component, including the record loop.
        StopAllCoroutines( );
    }

    System.Collections.IEnumerator record( ) {
        GSRideController controller = GetComponent<GSRideController>( );
        // Sampling ends by itself once the bike or its rider body is destroyed or unset;
        // framesCount mirrors the list size.
        while ( bike && bike.riderBody ) {
            frames.Add( new GSFrame( controller.distanceTime, bike ) );
            framesCount = frames.Count;
            yield return new WaitForSeconds( 0.25f );
        }
    }

    public string ConvertToString( ) {
        return GSFrame.ConvertToString2( frames.ToArray( ) );
    }
}

public class GSFrame {

    public float time;
    public GSObjectFrame bike;
    public GSObjectFrame frontWheel;
    public GSObjectFrame rearWheel;
    public GSObjectFrame frontFork;
    public GSObjectFrame rearFork;
    public GSObjectFrame rider;

    /// <summary>
    /// Consumes exactly 37 floats (time plus 6 parts × 6 values), in the order Enqueue wrote them.
    /// </summary>
    public GSFrame( Queue<float> queue ) {
        time = queue.Dequeue( );
        bike = new GSObjectFrame( queue );
        frontWheel = new GSObjectFrame( queue );
        rearWheel = new GSObjectFrame( queue );
        frontFork = new GSObjectFrame( queue );
        rearFork = new GSObjectFrame( queue );
        rider = new GSObjectFrame( queue );
    }

    public GSFrame( BinaryReader reader ) {
        time = reader.ReadSingle( );
        bike = new GSObjectFrame( reader );
        frontWheel = new GSObjectFrame( reader );
        rearWheel = new GSObjectFrame( reader );
        frontFork = new GSObjectFrame( reader );
        rearFork = new GSObjectFrame( reader );
        rider = new GSObjectFrame( reader );
    }

    public GSFrame( float time, GSBike bike ) {
        this.time = time;
        this.bike = new GSObjectFrame( bike.transform );
        frontWheel = new GSObjectFrame( bike.frontWheel.transform );
        rearWheel = new GSObjectFrame( bike.rearWheel.transform );
        frontFork = new GSObjectFrame( bike.frontFork.transform );
        rearFork = new GSObjectFrame( bike.rearFork.transform );
        rider = new GSObjectFrame( bike.riderBody.transform );
    }

    /// <summary>
    /// Each value is written with two decimals at most and a trailing comma, using the invariant
    /// culture; for example, 1.234 becomes "1.23,".
    /// </summary>
    public static string ConvertToString( GSFrame[] frames ) {
        Queue<float> queue = new Queue<float>( );

        foreach ( var frame in frames ) {
            frame.Enqueue( queue );
        }
        
        StringBuilder builder = new StringBuilder( 10000 );
        while ( queue.Count > 0 ) {
            var item = queue.Dequeue( );
            builder.AppendFormat( CultureInfo.InvariantCulture, "{0:0.##},", item );
        }
        return builder.ToString( );
    }

    public static GSFrame[] ConvertFromString( string data ) {
        // The trailing comma leaves a last empty item, which fails TryParse and is skipped.
        var items = data.Split( new char[] { ',' } );
        Queue<float> queue = new Queue<float>( 10000 );
        foreach ( var item in items ) {
            float f;
            if ( float.TryParse( item, NumberStyles.Float, CultureInfo.InvariantCulture, out f ) ) {
                queue.Enqueue( f );
            }
        }

        List<GSFrame> frames = new List<GSFrame>( );
        // If the number of values is not a multiple of 37, the last frame's Dequeue throws
        // InvalidOperationException.
        while ( queue.Count > 0 ) {
            var frame = new GSFrame( queue );
            frames.Add( frame );
        }

        return frames.ToArray( );
    }

    /// <summary>
    /// Binary layout: an Int32 frame count, then for each frame the time as Single followed by the
    /// six parts, each written by GSObjectFrame.Write.
    /// </summary>
    public static string ConvertToString2( GSFrame[] frames ) {
        MemoryStream ms = new MemoryStream( 20000 );
        BinaryWriter writer = new BinaryWriter( ms );

        writer.Write( frames.Length );

        foreach ( var frame in frames ) {
            frame.Write( writer );
        }

        writer.Close( );

        return Convert.ToBase64String( ms.ToArray( ) );
    }

    public static GSFrame[] ConvertFromString2( string data ) {
        // Null or empty input gives an empty array; anything else must be valid base64 starting
        // with the Int32 count.
        if ( string.IsNullOrEmpty( data ) ) return new GSFrame[0];

        MemoryStream ms = new MemoryStream( Convert.FromBase64String( data ) );
        BinaryReader reader = new BinaryReader( ms );
        int count = reader.ReadInt32( );

        List<GSFrame> frames = new List<GSFrame>( count );
        for ( int i = 0; i < count; i++ ) {
            GSFrame frame = new GSFrame( reader );
            frames.Add( frame );
        }

        return frames.ToArray( );
    }

    /// <summary>
    /// The order of the parts must match both reading constructors.
    /// </summary>
    public void Write( BinaryWriter writer ) {
        writer.Write( time );
        bike.Write( writer );
        frontWheel.Write( writer );
        rearWheel.Write( writer );
        frontFork.Write( writer );
        rearFork.Write( writer );
        rider.Write( writer );
    }

    public void Enqueue( Queue<float> queue ) {
        queue.Enqueue( time );
        bike.Enqueue( queue );
        frontWheel.Enqueue( queue );
        rearWheel.Enqueue( queue );
        frontFork.Enqueue( queue );
        rearFork.Enqueue( queue );
        rider.Enqueue( queue );
    }
}

public class GSObjectFrame {

    public Vector3 position;
    public Quaternion rotation;

    public GSObjectFrame( Transform trans ) {
        position = trans.position;
        rotation = trans.rotation;
    }

    public GSObjectFrame( Queue<float> queue ) {
        position.y = queue.Dequeue( );
        position.z = queue.Dequeue( );
        rotation.x = queue.Dequeue( );
        rotation.y = queue.Dequeue( );
        rotation.z = queue.Dequeue( );
        rotation.w = queue.Dequeue( );
    }

    /// <summary>
    /// The reads must mirror Write exactly: half for y, Single for z, then four ReadOne values for
    /// x, y, z and w.
    /// </summary>
    public GSObjectFrame( BinaryReader reader ) {
        position.y = IOUtils.ReadHalf( reader );
        position.z = reader.ReadSingle( );
        rotation.x = reader.ReadOne( );
        rotation.y = reader.ReadOne( );
        rotation.z = reader.ReadOne( );
        rotation.w = reader.ReadOne( );
    }

    public void Apply( Transform trans ) {
        trans.position = position;
        trans.rotation = rotation;
    }

    public void Write( BinaryWriter writer ) {
        writer.WriteHalf( position.y );
        writer.Write( position.z );

        writer.WriteOne( rotation.x );
        writer.WriteOne( rotation.y );
        writer.WriteOne( rotation.z );
        writer.WriteOne( rotation.w );
    }

    public void Enqueue( Queue<float> queue ) {
        queue.Enqueue( position.y );
        queue.Enqueue( position.z );

        queue.Enqueue( rotation.x );
        queue.Enqueue( rotation.y );
        queue.Enqueue( rotation.z );
        queue.Enqueue( rotation.w );
    }
}
