using System.Collections.Generic;
using UnityEngine;

public class ExactEEGLocation : MonoBehaviour
{
    /// <summary>
    /// These are slot indices into the electrode arrays. test equals the array length and has no
    /// slot.
    /// </summary>
    public static int A1 = 0, A2 = 1, Fp1 = 2, Fp2 = 3, F7 = 4, F3 = 5, Fz = 6, F4 = 7, F8 = 8, T3 = 9,
    C3 = 10, Cz = 11, C4 = 12, T4 = 13, T5 = 14, P3 = 15, Pz = 16, P4 = 17, T6 = 18, O1 = 19,
    O2 = 20, test = 21;


    private static int NUMBER_OF_EXACT_ELECTRODES = 21;
    /// <summary>
    /// Casts start this far from each sample and are this long, so the head surface must lie within
    /// this distance beyond the sample.
    /// </summary>
    private float rayDistance = 100; //it is enough!!
    public Vector3 naison, inion;
    public Vector3 leftPreAricular, rightPreAricular;
    public Vector3 A1Point, A2Point;

    /// <summary>
    /// Fractions of path length. They must ascend, because GetElectrodePoint matches them in order.
    /// </summary>
    private float[] percentagesYvsZ = new float[] { 0.1f,0.3f, 0.5f,0.7f, 0.9f};
    private float[] percentagesXvsZ = new float[] { 0.1f, 0.3f, 0.5f, 0.7f, 0.9f };
    private float[] percentagesYvsX = new float[] { 0.1f, 0.3f, 0.5f, 0.7f, 0.9f};
    private float[] percentagesFp1F7 = new float[] { 0.2f, 0.6f };
    private float[] percentagesT5O1 = new float[] { 0.4f, 0.8f };


    private Vector3 tenPerecentUpNaison;
    private Vector3 tenPercentUpInion;
    private Vector3 inionNaisonDirection, auricularDirection, inionNasionAuricularNormal;

    public Vector3 TenPerecentUpNaison { get { return tenPerecentUpNaison; } }
    public Vector3 TenPercentUpInion { get { return tenPercentUpInion; } }
    public Vector3[] exactElectrodesPoints, exactLocalElectrodesPoints;

    public GameObject TheHead;

    private void Start()
    {
        // Directions are derived from the landmark fields, which must be set before Start.
        // Identical nasion and inion give zero vectors.
        GetDirections();

        exactElectrodesPoints = new Vector3[NUMBER_OF_EXACT_ELECTRODES];
        exactLocalElectrodesPoints = new Vector3[NUMBER_OF_EXACT_ELECTRODES];

        // The check has to come before placement, because the first markers are parented to
        // TheHead.
        if(TheHead == null)
        {
            throw new System.Exception("[ERROR] ExactEEG module: The head could not be loaded");
        }

        PutElectrodesIntheExactPositions();
        CreateLocalExactElectrodesPoints();
    }

    private void GetDirections()
    {
        inionNaisonDirection = (inion - naison).normalized;
        auricularDirection = (leftPreAricular - rightPreAricular).normalized;
        // Normal to both the nasion-inion line and the preauricular line. Its negation is the
        // downward axis that precision uses for "y".
        inionNasionAuricularNormal = Vector3.Cross(inionNaisonDirection, auricularDirection).normalized;
    }

    private void PutElectrodesIntheExactPositions()
    {
        //https://d-nb.info/990305528/34

        showBasicPoints();

        // A1 and A2 are copied from the fields as given, without any raycast.
        exactElectrodesPoints[A1] = A1Point;
        exactElectrodesPoints[A2] = A2Point;

        List<Vector3> puntos = GetPointsSpecial(naison, inion, inionNasionAuricularNormal, false);//This is ok, but we computed also acceptiing errors
        puntos = precision(puntos, 0, 5, "x", false);//To make more accurate
        // The tail indices are taken from the count after the head pass, which has already grown
        // the list. Running the two passes in the other order would refine different points.
        puntos = precision(puntos, puntos.Count - 5, puntos.Count - 1, "x", false);//To make more accurate
        // Fz, Cz and Pz sit at 30, 50 and 70 percent of the path length. The 10 and 90 percent
        // points are kept as chain ends.
        List<Vector3> middleElectrodes = GetElectrodePoint(puntos, percentagesYvsZ/*array{0.1, 0.3, 0.5,0.7, 0.9}*/, false);

        // These 10% points are stored before the lateral chains are built. Those chains start at
        // the nasion point and end at the inion point.
        this.tenPerecentUpNaison = middleElectrodes[0];
        this.tenPercentUpInion = middleElectrodes[4];
        
        exactElectrodesPoints[Fz] = middleElectrodes[1];
        exactElectrodesPoints[Cz] = middleElectrodes[2];
        exactElectrodesPoints[Pz] = middleElectrodes[3];

        List<Vector3> puntos2 = GetPointsSpecial(leftPreAricular, rightPreAricular, inionNasionAuricularNormal, false);//This is ok, but we computed also acceptiing errors
        puntos2 = precision(puntos2, 0, 10, "z", false);//To make more accurate
        puntos2 = precision(puntos2, puntos2.Count - 10, puntos2.Count - 1, "z", false);//To make more accurate
        // Going from the left to the right preauricular point, the slots hold T3, C3, the
        // midpoint, C4 and T4 at 10, 30, 50, 70 and 90 percent.
        List<Vector3> middleElectrodes2 = GetElectrodePoint(puntos2, percentagesYvsX/*array{0.1, 0.3, 0.5,0.7, 0.9}*/);

        exactElectrodesPoints[T3] = middleElectrodes2[0];
        exactElectrodesPoints[C3] = middleElectrodes2[1];
        //middleElectrodes2[2] = center anl, is not used
        exactElectrodesPoints[C4] = middleElectrodes2[3];
        exactElectrodesPoints[T4] = middleElectrodes2[4];


        //Verificar que estan en el plano que se forma entre Nazion, Inion y T3(we should verify the prerre auricular point as well)
        Vector3 normal = Vector3.Cross(this.tenPerecentUpNaison - exactElectrodesPoints[T3], inionNasionAuricularNormal).normalized;
        List<Vector3> puntos3 = GetPointsSpecial(this.tenPerecentUpNaison, exactElectrodesPoints[T3], normal, false);
        puntos3 = precision(puntos3, 0, 5, "y", debug:false);//To make more accurate
        puntos3 = precision(puntos3, puntos3.Count - 5, puntos3.Count - 1, "y", false);//To make more accurate
        // Fp1 and F7 sit at 20 and 60 percent of the path from the 10% nasion point to T3.
        List<Vector3> middleElectrodes3 = GetElectrodePoint(puntos3, percentagesFp1F7/*array{0.2,0.6}*/);

        exactElectrodesPoints[Fp1] = middleElectrodes3[0];
        exactElectrodesPoints[F7] = middleElectrodes3[1];

        //Mirar si estan en la lina del nasion-inion
        normal = Vector3.Cross(exactElectrodesPoints[T3] - this.tenPercentUpInion, inionNasionAuricularNormal).normalized;
        List<Vector3> puntos4 = GetPointsSpecial(exactElectrodesPoints[T3], this.tenPercentUpInion, normal, false);
        puntos4 = precision(puntos4, 0, 5, "y", debug:false);//To make more accurate
        puntos4 = precision(puntos4, puntos4.Count - 5, puntos4.Count - 1, "y", false);//To make more accurate
        // T5 and O1 sit at 40 and 80 percent of the path from T3 to the 10% inion point.
        List<Vector3> middleElectrodes4 = GetElectrodePoint(puntos4, percentagesT5O1);
        exactElectrodesPoints[T5] = middleElectrodes4[0];
        exactElectrodesPoints[O1] = middleElectrodes4[1];

        // F3 comes from the segments Fp1 to C3 and F7 to Fz, so all four must already be placed.
        // P3 likewise needs T5, Pz, O1 and C3.
        exactElectrodesPoints[F3] = CalculateCentroid(exactElectrodesPoints[Fp1], exactElectrodesPoints[C3], exactElectrodesPoints[F7], exactElectrodesPoints[Fz]);
        exactElectrodesPoints[P3] = CalculateCentroid(exactElectrodesPoints[T5], exactElectrodesPoints[Pz], exactElectrodesPoints[O1], exactElectrodesPoints[C3]);

        calculateSimetricPoints();
    }

    /**
     * This method it is used to calculate the centroid (isn't a closed 3d figure (center of a line) and uses the left auricular in the code)
     */
    private Vector3 center(Vector3 Aorigin, Vector3 Aend, Vector3 Borigin, Vector3 Bend)//Auricular Auricular
    {
        Vector3 Amid = (Aend + Aorigin) / 2;
        Vector3 Bmid = (Bend + Borigin) / 2;
        Vector3 Adirection = Aend - Aorigin;
        Vector3 Bdirection = Bend - Borigin;

        // Parallel segments give a zero normal and no usable bisector directions.
        Vector3 Normal = Vector3.Normalize(Vector3.Cross(Adirection, Bdirection));

        //Cross products give us a direction perpendicular to our original vectors, and can operate on any number of 3D elements.
        Vector3 AmidDirection = Vector3.Cross(Adirection, Normal);//Mid means centroid point
        Vector3 BmidDirection = Vector3.Cross(Normal, Bdirection);

        //2 lines inside a plane always intersect if they aren't parallel
        return LineLineIntersection(Amid, AmidDirection, Bmid, BmidDirection);
    }
    /**
     * This method it is used to calculate the centroid (yes!, is a closed 3d figure) [not used now]
     */
    private Vector3 circumcenter(Vector3 A, Vector3 B, Vector3 C)//Auricular Auricular
    {
        Vector3 AB = B - A;
        Vector3 AC = C - A;
        Vector3 normalABC = Vector3.Normalize(Vector3.Cross(AB, AC));//It is a vector that cross the three point A,B and C
        Vector3 midAB = A + 0.5f * AB;
        Vector3 midAC = A + 0.5f * AC;
        // The perpendicular bisectors of AB and AC meet at the circumcenter of ABC. Collinear
        // points give a zero normal.
        Vector3 midABdirection = Vector3.Cross(AB, normalABC);
        Vector3 midACdirection = Vector3.Cross(AC, normalABC);

        Vector3 result = LineLineIntersection(midAB, midABdirection, midAC, midACdirection);

        return result;
    }


    /**
     * https://forum.unity.com/threads/how-do-i-find-the-closest-point-on-a-line.340058/
     */
    private Vector3 LineLineIntersection(Vector3 originD, Vector3 directionD, Vector3 originE, Vector3 directionE)
    {
        directionD.Normalize();
        directionE.Normalize();

        Vector3 crossD = Vector3.Cross(directionD, directionE);
        Vector3 diff = originD - originE;
        double crossX = System.Math.Abs(crossD.x);
        double crossY = System.Math.Abs(crossD.y);
        double crossZ = System.Math.Abs(crossD.z);

        float t;
        // Dividing by the largest cross component avoids the smallest denominator. Parallel lines
        // make all components zero and the result infinite or NaN.
        if (crossZ > crossX && crossZ > crossY)
            t = (diff.x * directionE.y - diff.y * directionE.x) / crossD.z;
        else if (crossX > crossY)
            t = (diff.y * directionE.z - diff.z * directionE.y) / crossD.x;
        else
            t = (diff.z * directionE.x - diff.x * directionE.z) / crossD.y;

        // The result always lies on the first line.
        return originD - t * directionD;
    }


    /**
    * This method it is used to calculate the centroid (yes is a closed 3d figure) [used in inner electrodes]
    */
    private Vector3 CalculateCentroid(Vector3 Aorigin, Vector3 Aend, Vector3 Borigin, Vector3 Bend)
    {
        // Swapping the endpoints of a segment keeps its midpoint and only reverses its direction.
        // The two calls differ in which bisector line the returned point lies on.
        Vector3 pointA = center(Aend, Aorigin, Bend, Borigin); //orign end end origin of auricular length a is contrary
        Vector3 pointB = center(Bend, Borigin, Aend, Aorigin); // //orign end end origin of auricular length b is contrary

        // LineLineIntersection returns a point on its first line, so pointA lies on one bisector
        // and pointB on the other. Averaging splits the gap when the two segments are not
        // coplanar.
        Vector3 centroid = (pointA + pointB) / 2;//This is for getting the the "ball" centroid

        // The normal's sign follows the argument order, so swapping the two segments casts from
        // the opposite side of the head.
        Vector3 normal = (Vector3.Cross((Bend - Borigin), (Aend - Aorigin))).normalized;//It is a vector

        //Create a ray to determine the exact centroid) <- https://answers.unity.com/questions/388051/raycast-from-a-specific-point-instead-of-mainlook.html
        Ray ray = new Ray(centroid, normal);

        ray.origin = ray.GetPoint(rayDistance);// This makes the trick go up(to the are above the head)
        ray.direction = -ray.direction;//This makes the direction below(to go to the center)
        RaycastHit hit;

        // The cast must first hit a Head collider within rayDistance, or the whole placement
        // aborts with an exception.
        if (Physics.Raycast(ray, out hit, rayDistance))
        {
            if (hit.transform.tag == "Head")
            {
                return hit.point;
            }
            else
            {
                Debug.Log("--->!!No collision head!");
            }

        }
        else
        {
            Debug.Log("--->!!No collision head!");
        }

        throw new System.Exception("Error: hard electrode !");
    }

    private void calculateSimetricPoints()
    {
        // Must run after F3 and P3 are computed, since those two are mirrored here as well.
        exactElectrodesPoints[Fp2] = GetElectrodePointUsingSimetry(this.exactElectrodesPoints[Fp1]);
        exactElectrodesPoints[F8] = GetElectrodePointUsingSimetry(this.exactElectrodesPoints[F7]);
        // The T4 taken from the preauricular path is replaced here by the mirror of T3.
        exactElectrodesPoints[T4] = GetElectrodePointUsingSimetry(this.exactElectrodesPoints[T3]);
        exactElectrodesPoints[T6] = GetElectrodePointUsingSimetry(this.exactElectrodesPoints[T5]);
        exactElectrodesPoints[O2] = GetElectrodePointUsingSimetry(this.exactElectrodesPoints[O1]);
        exactElectrodesPoints[F4] = GetElectrodePointUsingSimetry(this.exactElectrodesPoints[F3]);
        exactElectrodesPoints[P4] = GetElectrodePointUsingSimetry(this.exactElectrodesPoints[P3]);
    }

    private void CreateLocalExactElectrodesPoints()
    {
        // Runs after all world points are filled. The stored points are in TheHead's local space
        // and can be mapped back through its transform after the head moves.
        for(int i=0;i< NUMBER_OF_EXACT_ELECTRODES;i++)
        {
            this.exactLocalElectrodesPoints[i] = TheHead.transform.InverseTransformPoint(exactElectrodesPoints[i]);
        }
    }


    private void showElectrodes()
    {
        for (int i = 0; i < NUMBER_OF_EXACT_ELECTRODES; i++)
        {
            CreateSphere(exactElectrodesPoints[i]);
        }
    }

    private void showBasicPoints()
    {
        CreateSphere(naison, Color.magenta, true);
        CreateSphere(inion, Color.magenta, true);
        CreateSphere(rightPreAricular, Color.magenta, true);
        CreateSphere(leftPreAricular, Color.magenta, true);//The preAricular has this color not !
    }

   /**
    * Description: I roughly estimated the points, but those points doesn't correspond with the points located in the head (they are not
    * accurate), this is because we don't perform a raycast between two exactPoints, this method is for checking that all points lie inside the head,
    * the extreme points are inside the head in the execution, but there are some middle that aren't in the right direction, they are out of the head
    * and we need to check it.
    * Example: (0, 0, 0), (0, 3, 4): 
    * Exact (0,1.5,2),(0,0,3),(0,1,3)
    * Inexact point between (0,1, 2.55), and there is no collision between that point and the head
    */
    public List<Vector3> precision(List<Vector3> originalPoints, int index1, int index2, string axis, bool debug)
    {
        // Bad indices return the input list unchanged rather than throwing.
        if(originalPoints == null || originalPoints.Count <= 0 || index1 < 0 || index2 < 0 || index1 >= originalPoints.Count || index2 >= originalPoints.Count)
        {
            Debug.Log("precission wrong parameters!");
            return originalPoints;
        }

        List<Vector3> recalculatedLine = new List<Vector3>();

        Vector3 vectorOrigin2Destigny = (originalPoints[index2] - originalPoints[index1]).normalized;
        Vector3 raycastDirection = Vector3.zero;

        if(axis.Equals("x"))
        {
            raycastDirection = auricularDirection;// left to right
        }else if(axis.Equals("y"))
        {
            raycastDirection = -inionNasionAuricularNormal;//up to down
        }
        else if(axis.Equals("z"))
        {
            raycastDirection = inionNaisonDirection;//forward to backward
        }
        else
        {
            throw new System.Exception("It is not x,y or z");
        }

        // The movement direction is perpendicular to both the segment and the chosen axis. A
        // segment parallel to that axis gives a zero vector.
        Vector3 movementDirection = Vector3.Cross(vectorOrigin2Destigny, raycastDirection).normalized;//This means the robot would always forward (-preAuricular to preAricular),preAricular to -preAuricular, inion to -nasion, -nasion to inion, -inion to nasion and nasion to inion
        // Points index1 through index2 inclusive are replaced by a fresh sampling between those
        // same two points, cast across the segment instead of along the original direction. Points
        // outside that range are kept in order.
        List<Vector3> newPoints = GetPointsSpecial(originalPoints[index1], originalPoints[index2], movementDirection,debug);

        for(int i=0;i< index1 && i <originalPoints.Count;i++)
        {
            recalculatedLine.Add(originalPoints[i]);
        }

        foreach(Vector3 point in newPoints)
        {
            recalculatedLine.Add(point);
        }

        for (int i = index2 + 1; i < originalPoints.Count; i++)
        {
            recalculatedLine.Add(originalPoints[i]);
        }

        return recalculatedLine;
    }

    private void addElements<T>(ref List<T> list, List<T> otherList)
    {
        foreach(T element in otherList)
        {
            list.Add(element);
        }
    }


    public List<Vector3> GetPointsSpecial(Vector3 origin, Vector3 destiny, Vector3 direction, bool debug)
    {
        List<Vector3> allPoints = new List<Vector3>();
        allPoints.Add(origin);//This empty element is the result of get points in other method, but the first time we could see it wrong

        float xLength = destiny.x - origin.x; //If we only use a single axis
        float yLength = destiny.y - origin.y; //If we only use a single axis
        float zLength = destiny.z - origin.z; //If we only use a single axis

        int times = 200; //We calculate n points in the ray for checking if the ray is intersecting the head
        for (int i = 1; i <= times; i++)
        {
            // Samples split the straight segment into times + 1 equal steps, so the ends are
            // excluded. For origin (0,0,0) and destiny (0,0,2.01), the first sample is at z = 0.01
            // and the last at z = 2.0.
            Vector3 new_point = new Vector3(origin.x + (xLength / (times + 1)) * i, origin.y + (yLength / (times + 1)) * i, origin.z + (zLength / (times + 1)) * i); //(origin.z + (zLength / (times + 1)) * i) = zPoint

            Ray ray = new Ray(new_point, direction); //Create a ray from the ew_point to the direction

            // The ray starts rayDistance out along direction and is rayDistance long, so it ends
            // exactly at the sample. Only a Head surface on that outer stretch is found, and the
            // first collider met wins.
            ray.origin = ray.GetPoint(rayDistance);// This makes the trick go up(to the are above the head)
            ray.direction = -ray.direction;//This makes the direction below
            if (debug)
            {
                CreateSphere(new_point, Color.black, true);
                CreateSphere(ray.origin, Color.black, true);
                Debug.DrawRay(ray.origin, ray.direction * rayDistance, Color.black, 10000);//direction is normalized
            }

            RaycastHit hit;//The ray can collide many objects sometimes, so we constrain it and we only give the collisions with the head!

            if (Physics.Raycast(ray, out hit, rayDistance)) //True if the Ray intersects with a Collider, otherwise false, if false then distance = 0
            {
                if (hit.transform.tag == "Head")
                {
                    if (debug)
                    {
                        CreateSphere(hit.point, Color.red, true);
                    }
                    // Samples whose ray misses, or first hits a non-Head collider, are dropped.
                    // The list holds origin, up to 200 hits and destiny, so its count varies from
                    // call to call.
                    allPoints.Add(hit.point);
                }
                else
                {
                    Debug.Log("No collision head!");
                }
            }
            else
            {

                Debug.Log("No collision Nothing!");
            }


        }
        allPoints.Add(destiny);
        return allPoints;
    }


    /**
* This is a general method to create the points needed to create a line between two points 
*/
    public List<Vector3> GetPoints(Vector3 origin, Vector3 destiny, string axis, bool debug)
    {
        Vector3 direction = GetMovementAxis(origin, destiny, rayDistance, axis);
        return GetPointsSpecial(origin, destiny, direction, debug);
    }

    [System.ObsoleteAttribute("This method was replaced in v2.")]
    public Vector3 GetMovementAxis(Vector3 origin, Vector3 destiny, float module, string axis)
    {
        axis = axis.ToLower();
        float z = 0, y =0, x=0;
        float fraction, angle;

        if (axis.Equals("x"))
        {
            // Worked case for "x": origin (0,0,0), destiny (0,1,1) and module 100 give an angle of
            // 45 and the vector (0, 70.71, -70.71). That vector is perpendicular to the segment in
            // the y-z plane.
            fraction = (destiny.y - origin.y) / (destiny.z - origin.z);
            angle = Mathf.Atan(fraction) * Mathf.Rad2Deg; //atan of (pi/2) = 1.56, but the problem is that it is a big number and this way we normalize the number between -1 and 1

            // Equal z values give an infinite fraction and an angle of plus or minus 90. Equal y
            // and z give NaN.
            if(destiny.z < origin.z)//if we go backwards
            {
                y = module * (-Mathf.Cos(angle / Mathf.Rad2Deg));
                z = module * (Mathf.Sin(angle / Mathf.Rad2Deg));
            }else
            {
                y = module * (Mathf.Cos(angle / Mathf.Rad2Deg));//Katetus adyacen = Hipotenusa * cos(angle)
                z = module * (-Mathf.Sin(angle / Mathf.Rad2Deg));//Katetus opuestus = Hipotenusa * sin(angle)
            }

        }
        else if (axis.Equals("y"))
        {
            fraction = (destiny.x - origin.x) / (destiny.z - origin.z);
            angle = Mathf.Atan(fraction) * Mathf.Rad2Deg;

            if (destiny.z < origin.z)//if we go backwards
            {
                x = module * (-Mathf.Cos(angle / Mathf.Rad2Deg));
                z = module * (Mathf.Sin(angle / Mathf.Rad2Deg));
            }
            else//if we go forwards
            {
                x = module * (Mathf.Cos(angle / Mathf.Rad2Deg));
                z = module * (-Mathf.Sin(angle / Mathf.Rad2Deg));
            }
        }
        else if (axis.Equals("z"))//we only need the fraction because x and y are already equal (we don't need an angle)
        {
            fraction = (destiny.y - origin.y) / (destiny.x - origin.x);
            angle = Mathf.Atan(fraction) * Mathf.Rad2Deg;

            if (destiny.x < origin.x)//if we go left
            {
                y = module * (-Mathf.Cos(angle / Mathf.Rad2Deg));
                x = module * (Mathf.Sin(angle / Mathf.Rad2Deg));
            }
            else//if we go right
            {
                y = module * (Mathf.Cos(angle / Mathf.Rad2Deg));
                x = module * (-Mathf.Sin(angle / Mathf.Rad2Deg));
            }
        }
        else
        {
            throw new System.Exception("The axis " + axis + " is not x,y,z");
        }

        return new Vector3(x, y, z);
    }

    public float GetDistance(List<Vector3> points)
    {
        float distance = 0;

        // Sum of consecutive segment lengths. Fewer than two points give 0.
        for (int j = 0; j < points.Count - 1; j++)
        {
            Vector3 point1 = points[j];
            Vector3 point2 = points[j + 1];

            distance += Vector3.Distance(point1, point2);//from the point j+1
        }
        return distance;
    }

    private Vector3 GetElectrodePoint(List<Vector3> points, float distance, float percentage)
    {
        float localDistance = 0;

        for (int j = 0; j < points.Count - 1; j++)
        {
            Vector3 point1 = points[j];
            Vector3 point2 = points[j + 1];

            localDistance += Vector3.Distance(point1, point2);

            if ((localDistance / distance) >= percentage)
            {
                return point2;
            }

        }
        // Reached when percentage exceeds the ratio at the last point, for example a value above
        // 1, or when the list has fewer than two points.
        throw new System.Exception("There is not point with that percentage!");
    }

    private List<Vector3> GetElectrodePoint(List<Vector3> points, float[] percentages, bool debug = false)
    {
        // A total length of zero makes every ratio NaN, so no percentage is reached and the list
        // comes back empty.
        float distance = GetDistance(points);
        float localDistance = 0;
        int index = 0;
        List<Vector3> middlePoints = new List<Vector3>();


        for (int j = 0; j < points.Count - 1 && index < percentages.Length; j++)//The index is very important, because we are checking a percentages[index]
        {
            Vector3 point1 = points[j];
            Vector3 point2 = points[j + 1];

            localDistance += Vector3.Distance(point1, point2);

            // Each segment advances at most one percentage. Two fractions that fall inside the
            // same segment are reported at consecutive points rather than at the same one.
            if ((localDistance / distance) >= percentages[index])
            {
                if (debug)
                {
                    Debug.Log("[ Debug Bueno ]: " + localDistance + "/" + distance + " = " + (localDistance / distance));
                }
                index += 1;
                middlePoints.Add(point2);
            }

        }

        // Fewer points than percentages come back if the path ends first. Callers index every
        // slot, so a short list throws there.
        return middlePoints;
    }

    /**
     * This is used for creating the points not located in the exact points.
     */
    private Vector3 GetElectrodePointUsingSimetry(Vector3 point)
    {
        // This is a shift along the preauricular line, not a reflection across the midline. The
        // point keeps its other coordinates, and the cast picks up the opposite Head surface.
        Vector3 direction = -auricularDirection;//We get the opposite direction that auriculares (-preAuricular to preAricular): Just change sides (Left is Rigth and right isLeft)

        Ray ray = new Ray(point, direction);
        // The ray starts 3 units toward the right preauricular side and reaches back exactly to
        // the original point. The opposite scalp must lie within those 3 units, or an exception is
        // thrown.
        ray.origin = ray.GetPoint(3.0f);// This makes the ray go up(to the are above the head)
        ray.direction = -ray.direction;//This makes the direction below

        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 3))
        {
            if (hit.transform.tag == "Head")
            {
                return hit.point;
            }
        }
        throw new System.Exception("[ Error Simetry ] Raycast Did not touch the head(hit.transform.tag == Head)!");

    }

    public GameObject CreateSphere(Vector3 point)//public method
    {
        return CreateSphere(point, Color.red, true);
    }

    private GameObject CreateSphere(Vector3 point, Color c, bool include = false)
    {
        GameObject sphere;
        sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        float size = 0.05f;
        Vector3 scale = new Vector3(size, size, size);
        sphere.transform.position = point;
        sphere.GetComponent<Renderer>().material.color = c;
        sphere.transform.localScale = scale;
        // Markers are created before and between the raycasts. Their colliders are disabled so
        // they cannot block the casts that follow.
        sphere.GetComponent<Collider>().enabled = false;
        sphere.GetComponent<SphereCollider>().enabled = false;

        if (include)
        {
            // With include set, TheHead must already be assigned, which Start checks before any
            // marker is made.
            sphere.transform.SetParent(TheHead.transform);
        }
        return sphere;

    }


    //Pasted this from http://wiki.unity3d.com/index.php?title=3d_Math_functions#Get_3_Point_normal
    //We could have used Vector3.Cross as well
    // Find vector is perpendicular to plane by points
    public static Vector3 GetNormal(Vector3 a, Vector3 b, Vector3 c)
    {
        // Find vectors
        Vector3 ab = b - a;
        Vector3 ac = c - a;
        Vector3 normal = Vector3.Cross(ab, ac);

        // Normalize the vector 
        var length = normal.magnitude;
        // Collinear or repeated points give a zero length and NaN components.
        normal /= length;
        return normal;
    }


    private Vector3 middlePoint(Vector3 a, Vector3 b)
    {
        return new Vector3((a.x + b.x) / 2, (a.y + b.y) / 2, (a.z + b.z) / 2);
    }

    private void CreateSpheres(List<Vector3> points)
    {
        foreach (Vector3 p in points)
        {
            CreateSphere(p);
        }
    }
}
